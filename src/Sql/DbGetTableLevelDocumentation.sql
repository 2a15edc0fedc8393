-- Per table one row for the table itself, carrying its MS_Description, then one row per column in
-- ordinal order, carrying the column's MS_Description. sort_order puts the table's own row first.
SELECT s.name AS table_schema,
       t.name AS table_name,
       0 AS sort_order,
       NULL AS ordinal_position,
       NULL AS column_name,
       NULL AS data_type,
       NULL AS character_maximum_length,
       NULL AS is_nullable,
       NULL AS primary_key,
       NULL AS foreign_key,
       ep.name AS property_name,
       ep.value AS description
FROM sys.tables t
JOIN sys.schemas s ON s.schema_id = t.schema_id
LEFT JOIN sys.extended_properties ep
       ON ep.class = 1 AND ep.major_id = t.object_id AND ep.minor_id = 0 AND ep.name = 'MS_Description'
UNION ALL
SELECT c.TABLE_SCHEMA,
       c.TABLE_NAME,
       c.ORDINAL_POSITION,
       c.ORDINAL_POSITION,
       c.COLUMN_NAME,
       c.DATA_TYPE,
       c.CHARACTER_MAXIMUM_LENGTH,
       c.IS_NULLABLE,
       CASE WHEN EXISTS (SELECT 1
                         FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc
                         JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE k
                           ON k.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA AND k.CONSTRAINT_NAME = tc.CONSTRAINT_NAME
                          AND k.TABLE_SCHEMA = tc.TABLE_SCHEMA AND k.TABLE_NAME = tc.TABLE_NAME
                         WHERE tc.CONSTRAINT_TYPE = 'PRIMARY KEY'
                           AND k.TABLE_SCHEMA = c.TABLE_SCHEMA AND k.TABLE_NAME = c.TABLE_NAME AND k.COLUMN_NAME = c.COLUMN_NAME)
            THEN 1 ELSE 0 END,
       CASE WHEN EXISTS (SELECT 1
                         FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc
                         JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE k
                           ON k.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA AND k.CONSTRAINT_NAME = tc.CONSTRAINT_NAME
                          AND k.TABLE_SCHEMA = tc.TABLE_SCHEMA AND k.TABLE_NAME = tc.TABLE_NAME
                         WHERE tc.CONSTRAINT_TYPE = 'FOREIGN KEY'
                           AND k.TABLE_SCHEMA = c.TABLE_SCHEMA AND k.TABLE_NAME = c.TABLE_NAME AND k.COLUMN_NAME = c.COLUMN_NAME)
            THEN 1 ELSE 0 END,
       ep.name,
       ep.value
FROM INFORMATION_SCHEMA.COLUMNS c
JOIN sys.schemas s ON s.name = c.TABLE_SCHEMA
JOIN sys.tables t ON t.schema_id = s.schema_id AND t.name = c.TABLE_NAME
JOIN sys.columns col ON col.object_id = t.object_id AND col.name = c.COLUMN_NAME
LEFT JOIN sys.extended_properties ep
       ON ep.class = 1 AND ep.major_id = t.object_id AND ep.minor_id = col.column_id AND ep.name = 'MS_Description'
ORDER BY table_name, table_schema, sort_order;
