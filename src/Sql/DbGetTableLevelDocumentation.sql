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
       COALESCE(keys.primary_key, 0),
       COALESCE(keys.foreign_key, 0),
       ep.name,
       ep.value
FROM INFORMATION_SCHEMA.COLUMNS c
JOIN sys.schemas s ON s.name = c.TABLE_SCHEMA
JOIN sys.tables t ON t.schema_id = s.schema_id AND t.name = c.TABLE_NAME
JOIN sys.columns col ON col.object_id = t.object_id AND col.name = c.COLUMN_NAME
LEFT JOIN (SELECT k.TABLE_SCHEMA, k.TABLE_NAME, k.COLUMN_NAME,
                  MAX(CASE WHEN tc.CONSTRAINT_TYPE = 'PRIMARY KEY' THEN 1 ELSE 0 END) AS primary_key,
                  MAX(CASE WHEN tc.CONSTRAINT_TYPE = 'FOREIGN KEY' THEN 1 ELSE 0 END) AS foreign_key
           FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc
           JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE k
             ON k.CONSTRAINT_SCHEMA = tc.CONSTRAINT_SCHEMA AND k.CONSTRAINT_NAME = tc.CONSTRAINT_NAME
            AND k.TABLE_SCHEMA = tc.TABLE_SCHEMA AND k.TABLE_NAME = tc.TABLE_NAME
           GROUP BY k.TABLE_SCHEMA, k.TABLE_NAME, k.COLUMN_NAME) keys
       ON keys.TABLE_SCHEMA = c.TABLE_SCHEMA AND keys.TABLE_NAME = c.TABLE_NAME AND keys.COLUMN_NAME = c.COLUMN_NAME
LEFT JOIN sys.extended_properties ep
       ON ep.class = 1 AND ep.major_id = t.object_id AND ep.minor_id = col.column_id AND ep.name = 'MS_Description'
ORDER BY table_name, table_schema, sort_order;
