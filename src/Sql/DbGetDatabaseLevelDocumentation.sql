-- The extended properties of the database itself, such as db_name and description.
SELECT ep.name AS property_name,
       ep.value AS description
FROM sys.extended_properties ep
WHERE ep.class = 0;
