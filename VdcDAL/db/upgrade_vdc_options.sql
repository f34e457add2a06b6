-- Upgrade step (TelvatixScriptManager): vdc_options keeps one row per option name and version.
-- Rows that repeat a name and version (possible only in a database made without the unique
-- constraint) are reduced to the first one, then the constraint is made sure of.
DELETE FROM vdc_options a
 USING vdc_options b
 WHERE a.option_name = b.option_name AND a.version = b.version AND a.option_id > b.option_id;
DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_constraint WHERE conname = 'uq_vdc_options') THEN
        ALTER TABLE vdc_options ADD CONSTRAINT uq_vdc_options UNIQUE (option_name, version);
    END IF;
END $$;
