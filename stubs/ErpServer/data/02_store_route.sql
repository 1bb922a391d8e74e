-- Stand-in for the ERP servers: the tenant ERP's warehouses (store), delivery routes of each branch and settlement methods
-- (payment).

create table store (id int primary key, rentid int not null, chainid int not null, name text not null);
create table route (id int primary key, rentid int not null, chainid int not null, name text not null);
create table payment (id int primary key, rentid int not null, name text not null);

insert into store values
    (1, 5022, 621, '上海总店主仓'), (2, 5022, 621, '上海总店退货仓'), (3, 5022, 622, '苏州分店仓'),
    (4, 5023, 631, '广州总店仓'), (5, 5023, 632, '深圳分店仓');
insert into route values
    (1, 5022, 621, '浦东线'), (2, 5022, 621, '浦西线'), (3, 5022, 622, '苏州市区线'),
    (4, 5023, 631, '天河线'), (5, 5023, 632, '南山线');
insert into payment values (1, 5022, '现金'), (2, 5022, '月结'), (3, 5022, '转账'), (4, 5023, '现金'), (5, 5023, '月结');
