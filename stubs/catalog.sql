-- Stand-in for SQL Server: the part of SQL Server's catalog that the program's scripts read, for a
-- PostgreSQL database. Load it once into the database; then describe the database, its tables and
-- columns by inserting rows into sys.extended_properties, as tests/Shop.sql does.
CREATE SCHEMA sys;

CREATE VIEW sys.schemas AS
SELECT n.oid::integer AS schema_id, n.nspname AS name
FROM pg_namespace n;

-- User tables only.
CREATE VIEW sys.tables AS
SELECT c.oid::integer AS object_id, c.relnamespace::integer AS schema_id, c.relname AS name
FROM pg_class c
JOIN pg_namespace n ON n.oid = c.relnamespace
WHERE c.relkind IN ('r', 'p') AND n.nspname NOT IN ('sys', 'information_schema') AND n.nspname NOT LIKE 'pg\_%';

CREATE VIEW sys.columns AS
SELECT a.attrelid::integer AS object_id, a.attnum::integer AS column_id, a.attname AS name
FROM pg_attribute a
WHERE a.attnum > 0 AND NOT a.attisdropped;

CREATE TABLE sys.extended_properties (
    class integer NOT NULL,     -- 0: the database, 1: a table or a column
    major_id integer NOT NULL,  -- the table's object_id; 0 for the database
    minor_id integer NOT NULL,  -- the column's column_id; 0 for a table or the database
    name varchar(128) NOT NULL,
    value text
);
