-- Stand-in for the ERP servers: sign-in and session data (data-centre users and tokens, companies = rents,
-- branches = chains, ERP users and their branches, user/branch parameters, print version, client logs).
-- Users: admin / 123456 (both companies), clerk / 888888 (华东 苏州分店 only). userpasscode holds what the
-- client sends: BLLBarCode.DesEncrypt(password).

-- 数据中心
create table dc_user (id int primary key, code text not null, name text, userpasscode text not null,
    rentid int not null, chainid int not null);
create table dc_token (token text primary key, dcuserid int not null, rentid int not null, chainid int not null,
    created datetime default (datetime('now', 'localtime')));
create table company (rentid int primary key, companyname text not null);
create table dc_user_company (xid int primary key, dcuserid int not null, rentid int not null, chainid int not null);
create table chain (chainid int primary key, rentid int not null, chainname text not null, companyid int, sld text);
create table print_version (version text not null, url text, releasedate datetime);

-- 租户ERP
create table xt_user (userid int primary key, rentid int not null, code text not null, name text);
create table xt_user_chain (userid int not null, chainid int not null);
create table user_parameter (rentid int not null, userid int not null, key text not null, value text);
create table chain_parameter (rentid int not null, chainid int not null, key text not null, value text);

-- 日志服务
create table client_log (id integer primary key autoincrement, logid text, action text, actionname text, log text,
    logex text, rentid text, chainid text, userid text, clientdate text, version text, osname text, ip text, mac text,
    uniquecode text, codedtl text, parameters text, stacktrace text, created datetime default (datetime('now', 'localtime')));

insert into company values (5022, '华东汽配有限公司'), (5023, '华南汽配有限公司');
insert into chain values
    (621, 5022, '上海总店', 90021, 'shzd'),
    (622, 5022, '苏州分店', 90022, 'szfd'),
    (631, 5023, '广州总店', 90031, 'gzzd'),
    (632, 5023, '深圳分店', 90032, 'szhd');

insert into dc_user values (1001, 'admin', '管理员', 'KqOigiErB4E=', 5022, 621),
                           (1002, 'clerk', '店员', 'g57JZUZO2ok=', 5022, 622);
insert into dc_token (token, dcuserid, rentid, chainid) values
    ('8f14e45fceea167a5a36dedd4bea2543', 1001, 5022, 621),
    ('c9f0f895fb98ab9159f51fd0297e236d', 1002, 5022, 622);
insert into dc_user_company values (1, 1001, 5022, 621), (2, 1001, 5023, 631), (3, 1002, 5022, 622);

insert into xt_user values (11, 5022, 'admin', '管理员'), (12, 5022, 'clerk', '店员'), (21, 5023, 'admin', '管理员');
insert into xt_user_chain values (11, 621), (11, 622), (12, 622), (21, 631), (21, 632);

insert into user_parameter values
    (5022, 11, 'SALEVIEWFPRICE', '1'), (5022, 11, 'VENDORSECRET', '1'), (5022, 11, 'ISSELECTPURPRICE', '1'),
    (5022, 11, 'PurchaseShowPriceLevel', '1'),
    (5022, 12, 'SALEVIEWFPRICE', '1'), (5022, 12, 'ISSELECTPURPRICE', '0'),
    (5023, 21, 'SALEVIEWFPRICE', '1'), (5023, 21, 'ISSELECTPURPRICE', '1');
insert into chain_parameter values (5022, 621, 'IsRemoveFieldSpace4Search', '1'), (5022, 622, 'IsRemoveFieldSpace4Search', '0');

insert into print_version values ('1.0.0.1', '/download/BarCode.zip', '2024-06-01 00:00:00');
