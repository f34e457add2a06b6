-- Upgrade step (TelvatixScriptManager, TelvatixHistoryScriptManager): PostgreSQL grows its files
-- by itself, so there is no file size to raise; the step only checks that the database answers.
SELECT 1;
