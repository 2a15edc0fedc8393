-- A small database to document, loaded after stubs/catalog.sql.
CREATE TABLE "Product" (
    id integer PRIMARY KEY,
    name varchar(50) NOT NULL,
    notes text
);

CREATE TABLE sale (
    id integer PRIMARY KEY,
    product_id integer NOT NULL REFERENCES "Product" (id),
    sold_on date
);

INSERT INTO sys.extended_properties (class, major_id, minor_id, name, value) VALUES
    (0, 0, 0, 'db_name', 'Shop manual'),
    (0, 0, 0, 'description', 'Sales of the shop, see https://example.com/shop. Questions go to shop@example.com');

INSERT INTO sys.extended_properties (class, major_id, minor_id, name, value)
SELECT 1, t.object_id, 0, 'MS_Description', 'Everything on sale.' FROM sys.tables t WHERE t.name = 'Product'
UNION ALL
SELECT 1, t.object_id, 0, 'MS_Description', 'One sale of a [Product] product, see https://example.com/sales.' FROM sys.tables t WHERE t.name = 'sale'
UNION ALL
SELECT 1, c.object_id, c.column_id, 'MS_Description', 'Name shown in the shop.'
FROM sys.columns c JOIN sys.tables t ON t.object_id = c.object_id WHERE t.name = 'Product' AND c.name = 'name';
