-- Upgrade step (TelvatixScriptManager): ends the other sessions of this database before the upgrade.
SELECT pg_terminate_backend(pid)
  FROM pg_stat_activity
 WHERE datname = current_database() AND pid <> pg_backend_pid();
