-- Stand-in for the ERP servers: spreadsheet import (资料导入) — the import menu (two levels; value = the server action
-- the rows go to), the column rules of actions whose rules the server keeps, the archives the imports fill, and
-- the import records.

create table import_menu (id int primary key, parentid int not null, text text not null, value text, sort int);
create table import_field (action text not null, sort int not null, name text not null, field text not null,
    verificationcode text not null, required int not null default 0);
create table car_archive (id integer primary key autoincrement, rentid int not null, chainid int, userid int,
    sercode text, platenumber text not null, vin text, bullet text, color text, brand text, enginecode text,
    chassiscode text, speedchangetype text, buydate text, custname text, linkname text, linkmobile text,
    custmobile text, safecompanyname text, begindate text, enddate text, remark text,
    created datetime default (datetime('now', 'localtime')));
create table product_archive (id integer primary key autoincrement, rentid int not null, chainid int, userid int,
    prodcode text not null, prodname text, brand text, unit text, price decimal, minstock int, createdate text,
    created datetime default (datetime('now', 'localtime')));
create table import_record (id integer primary key autoincrement, rentid int not null, chainid int, userid int,
    title text, total int, successcount int, created datetime default (datetime('now', 'localtime')));

insert into import_menu values
    (1, 0, '档案导入', null, 1),
    (2, 1, '车辆档案导入', 'ImporterAction.ZXBCAR', 1),
    (3, 1, '配件档案导入', 'ImporterAction.Product', 2);

-- verificationcode: Integer, Number, String, Dates (the client's ColumnRuleCode)
insert into import_field values
    ('ImporterAction.Product', 1, '配件编码', 'prodcode', 'String', 1),
    ('ImporterAction.Product', 2, '配件名称', 'prodname', 'String', 1),
    ('ImporterAction.Product', 3, '品牌', 'brand', 'String', 0),
    ('ImporterAction.Product', 4, '单位', 'unit', 'String', 0),
    ('ImporterAction.Product', 5, '进价', 'price', 'Number', 0),
    ('ImporterAction.Product', 6, '库存下限', 'minstock', 'Integer', 0),
    ('ImporterAction.Product', 7, '建档日期', 'createdate', 'Dates', 0);

insert into car_archive (rentid, chainid, userid, sercode, platenumber, vin, bullet, brand, custname, linkname, linkmobile, custmobile) values
    (5022, 621, 11, 'C0001', '沪A12345', 'LSVAM4187C2184512', '朗逸', '大众', '张伟', '张伟', '13800138000', '13800138000'),
    (5023, 631, 21, 'C0001', '粤B88888', 'LGBH52E09KY012345', '轩逸', '日产', '陈明', '陈明', '13900139000', '13900139000');
insert into product_archive (rentid, chainid, userid, prodcode, prodname, brand, unit, price, minstock) values
    (5022, 621, 11, 'JL-001', '机油滤清器', '曼牌', '个', 35.5, 10);
