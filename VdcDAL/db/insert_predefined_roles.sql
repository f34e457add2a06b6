-- Predefined roles (PostgreSQL). Re-runnable. Ids are the ones the backend refers to:
--   00000000-0000-0000-0000-000000000001 super user (RemovePermission, IsUserPowerUserOrAbove)
--   00000000-0000-0000-0001-000000000001 given on first login and on attaching a user to a VM
--   00000000-0000-0000-0001-000000000002 power user (IsUserPowerUserOrAbove)
--   00000000-0000-0000-0001-000000000003 given to new directory users and groups
-- Actions are VdcActionType numbers.

INSERT INTO roles (id, name, description, is_readonly) VALUES
    ('00000000-0000-0000-0000-000000000001', 'SuperUser', 'Administrator role with every action', TRUE),
    ('00000000-0000-0000-0001-000000000001', 'UserRole', 'User role: runs, stops and uses the virtual machines given to the user', TRUE),
    ('00000000-0000-0000-0001-000000000002', 'PowerUserRole', 'Power user role: creates and manages virtual machines, templates and pools', TRUE),
    ('00000000-0000-0000-0001-000000000003', 'BasicUserRole', 'Basic user role given to new directory users and groups: runs and stops their virtual machines', TRUE)
ON CONFLICT (id) DO NOTHING;

-- SuperUser
INSERT INTO roles_actions (role_id, action_id)
SELECT '00000000-0000-0000-0000-000000000001', action_id FROM (VALUES (0), (1), (2), (3), (4), (5), (6), (7), (8), (9), (10), (11), (12), (13), (14), (15), (16), (17), (18), (19), (20), (21), (22), (23), (24), (25), (26), (27), (28), (29), (30), (31), (32), (33), (34), (35), (36), (37), (38), (39), (50), (51), (101), (102), (103), (104), (105), (106), (107), (108), (109), (110), (111), (112), (114), (115), (116), (117), (119), (120), (121), (122), (123), (124), (149), (150), (151), (152), (153), (154), (155), (156), (157), (201), (202), (203), (204), (205), (206), (207), (208), (209), (210), (211), (212), (213), (214), (215), (216), (217), (218), (219), (220), (221), (222), (223), (224), (225), (226), (227), (228), (229), (301), (303), (304), (305), (306), (307), (308), (309), (310), (311), (312), (313), (314), (315), (316), (317), (318), (401), (402), (403), (404), (405), (406), (407), (408), (409), (410), (411), (412), (413), (414), (415), (416), (417), (418), (501), (502), (503), (504), (505), (506), (507), (508), (509), (510), (511), (512), (513), (514), (515), (601), (602), (603), (604), (701), (702), (703), (704), (705), (706), (707), (708), (709), (710), (800), (801), (802), (803), (804), (805), (806), (807), (808), (809), (810), (902), (903), (904), (905), (906), (907), (908), (909), (910), (911), (912), (913), (914), (915), (950), (951), (957), (958), (959), (960), (961), (1000), (1002), (1004), (1005), (1006), (1007), (1008), (1100), (1101), (1200), (1201), (1202), (1203), (1204), (1205), (1206), (1207), (1208), (1209), (1300)) AS a(action_id)
ON CONFLICT DO NOTHING;

-- UserRole
INSERT INTO roles_actions (role_id, action_id)
SELECT '00000000-0000-0000-0001-000000000001', action_id FROM (VALUES (7), (8), (9), (11), (12), (13), (310), (312), (318)) AS a(action_id)
ON CONFLICT DO NOTHING;

-- PowerUserRole
INSERT INTO roles_actions (role_id, action_id)
SELECT '00000000-0000-0000-0001-000000000002', action_id FROM (VALUES (1), (3), (4), (5), (7), (8), (9), (11), (12), (13), (14), (16), (28), (29), (30), (31), (32), (33), (34), (201), (202), (203), (206), (210), (220), (221), (222), (223), (224), (226), (304), (305), (307), (308), (309), (310), (311), (312), (314), (315), (316), (318), (401), (402), (403), (404), (411), (412), (414), (509), (510)) AS a(action_id)
ON CONFLICT DO NOTHING;

-- BasicUserRole
INSERT INTO roles_actions (role_id, action_id)
SELECT '00000000-0000-0000-0001-000000000003', action_id FROM (VALUES (7), (8), (9), (11), (12)) AS a(action_id)
ON CONFLICT DO NOTHING;

-- The directory administrator (AdUserId) holds the super user role system-wide.
INSERT INTO permissions (id, role_id, ad_element_id, is_readonly)
    VALUES ('00000000-0000-0000-0000-000000000001', '00000000-0000-0000-0000-000000000001', '9b9002d1-ec33-4083-8a7b-31f6b8931648', TRUE)
    ON CONFLICT DO NOTHING;
