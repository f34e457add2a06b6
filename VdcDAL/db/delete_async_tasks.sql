-- Upgrade step (TelvatixScriptManager): tasks of the old version are not carried over.
DELETE FROM async_tasks;
