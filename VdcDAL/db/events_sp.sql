-- Stored functions of the data layer, schema dbo (PostgreSQL). Re-runnable (CREATE OR REPLACE);
-- each function is named and takes its parameters as the DAL factories name them.
-- Functions of one *_sp.sql file do not call functions of another, so the files load in any order.

CREATE OR REPLACE FUNCTION dbo.deleteevent_subscriber("event_up_name" text DEFAULT NULL, "method_id" integer DEFAULT NULL, "subscriber_id" uuid DEFAULT NULL, "tag_name" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    DELETE FROM event_subscriber WHERE event_up_name = deleteevent_subscriber."event_up_name" AND method_id = deleteevent_subscriber."method_id" AND subscriber_id = deleteevent_subscriber."subscriber_id" AND tag_name = deleteevent_subscriber."tag_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromevent_audit_log_subscriber()
RETURNS SETOF event_audit_log_subscriber
LANGUAGE sql AS $f$
    SELECT * FROM event_audit_log_subscriber;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromevent_map()
RETURNS SETOF event_map
LANGUAGE sql AS $f$
    SELECT * FROM event_map;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromevent_notification_hist()
RETURNS SETOF event_notification_hist
LANGUAGE sql AS $f$
    SELECT * FROM event_notification_hist;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromevent_notification_methods()
RETURNS SETOF event_notification_methods
LANGUAGE sql AS $f$
    SELECT * FROM event_notification_methods;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromevent_subscriber()
RETURNS SETOF event_subscriber
LANGUAGE sql AS $f$
    SELECT * FROM event_subscriber;
$f$;

CREATE OR REPLACE FUNCTION dbo.getallfromevent_subscriber_notification_methods()
RETURNS SETOF event_subscriber_notification_methods
LANGUAGE sql AS $f$
    SELECT * FROM event_subscriber_notification_methods;
$f$;

CREATE OR REPLACE FUNCTION dbo.getevent_subscriberbysubscriber_id("subscriber_id" uuid DEFAULT NULL)
RETURNS SETOF event_subscriber
LANGUAGE sql AS $f$
    SELECT * FROM event_subscriber WHERE event_subscriber.subscriber_id = getevent_subscriberbysubscriber_id."subscriber_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.geteventmapbyid("event_id" integer DEFAULT NULL)
RETURNS SETOF event_map
LANGUAGE sql AS $f$
    SELECT * FROM event_map WHERE event_map.event_up_id = geteventmapbyid."event_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.geteventmapbyname("event_name" text DEFAULT NULL)
RETURNS SETOF event_map
LANGUAGE sql AS $f$
    SELECT * FROM event_map WHERE event_map.event_up_name = geteventmapbyname."event_name";
$f$;

CREATE OR REPLACE FUNCTION dbo.geteventnotificationmethodbyid("method_id" integer DEFAULT NULL)
RETURNS SETOF event_notification_methods
LANGUAGE sql AS $f$
    SELECT * FROM event_notification_methods WHERE event_notification_methods.method_id = geteventnotificationmethodbyid."method_id";
$f$;

CREATE OR REPLACE FUNCTION dbo.geteventnotificationmethodbytype("method_type" text DEFAULT NULL)
RETURNS SETOF event_notification_methods
LANGUAGE sql AS $f$
    SELECT * FROM event_notification_methods WHERE event_notification_methods.method_type = geteventnotificationmethodbytype."method_type";
$f$;

CREATE OR REPLACE FUNCTION dbo.insertevent_notification_hist("audit_log_id" bigint DEFAULT NULL, "event_name" text DEFAULT NULL, "method_type" text DEFAULT NULL, "reason" text DEFAULT NULL, "sent_at" timestamptz DEFAULT NULL, "status" smallint DEFAULT NULL, "subscriber_id" uuid DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO event_notification_hist (audit_log_id, event_name, method_type, reason, sent_at, status, subscriber_id)
    VALUES (insertevent_notification_hist."audit_log_id", insertevent_notification_hist."event_name", insertevent_notification_hist."method_type", insertevent_notification_hist."reason", insertevent_notification_hist."sent_at", (insertevent_notification_hist."status" <> 0), insertevent_notification_hist."subscriber_id");
$f$;

CREATE OR REPLACE FUNCTION dbo.insertevent_subscriber("event_up_name" text DEFAULT NULL, "method_id" integer DEFAULT NULL, "method_address" text DEFAULT NULL, "subscriber_id" uuid DEFAULT NULL, "tag_name" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    INSERT INTO event_subscriber (event_up_name, method_id, method_address, subscriber_id, tag_name)
    VALUES (insertevent_subscriber."event_up_name", insertevent_subscriber."method_id", insertevent_subscriber."method_address", insertevent_subscriber."subscriber_id", COALESCE(insertevent_subscriber."tag_name", ''::character varying));
$f$;

CREATE OR REPLACE FUNCTION dbo.updateevent_subscriber("old_method_id" integer DEFAULT NULL, "subscriber_id" uuid DEFAULT NULL, "event_up_name" text DEFAULT NULL)
RETURNS void
LANGUAGE sql AS $f$
    UPDATE event_subscriber SET method_id = updateevent_subscriber."old_method_id"
    WHERE subscriber_id = updateevent_subscriber."subscriber_id" AND event_up_name = updateevent_subscriber."event_up_name";
$f$;
