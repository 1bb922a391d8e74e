-- Stand-in for the ERP servers: print templates (.mrt, the report-engine stand-in's XML format) per bill type
-- (flagid), each tenant's default and picture-share template per bill type, the data a bill prints
-- (print_source: flagid -> main/body views with id, rentid / mainid, rentid) and one sales bill (SS).
-- rentid -1 = system template (all tenants may use it, none may change it). isview: 0 = main/body data,
-- other = the data as a data set (Datatable_Report, Datatable_Report1 ...).

create table print_style (reportid integer primary key autoincrement, rentid int not null, flagid text not null,
    isview int not null default 0, reportname text not null, reports blob, rguid text, printername text,
    remotemac text, remarks text, createuser text, editdate datetime default (datetime('now', 'localtime')));
create table print_style_default (rentid int not null, flagid text not null, reportid int, picreportid int,
    primary key (rentid, flagid));
create table print_source (flagid text primary key, main_name text not null, main_view text not null,
    body_name text not null, body_view text not null);

-- 销售单
create table ss_bill (id int primary key, rentid int not null, chainid int not null, billcode text not null,
    billdate datetime, customer text, amount decimal, confirm int not null default 0, printqty int not null default 0,
    lastprintuser int, lastprintdate datetime);
create table ss_bill_item (id int primary key, mainid int not null, partcode text, partname text, qty decimal,
    price decimal, amount decimal);
create view v_ss_print_main as select id, rentid, chainid, billcode, billdate, customer, amount, confirm, printqty from ss_bill;
create view v_ss_print_body as select i.mainid, b.rentid, i.partcode, i.partname, i.qty, i.price, i.amount
    from ss_bill_item i join ss_bill b on b.id = i.mainid;

insert into print_source values ('SS', 'Main', 'v_ss_print_main', 'Body', 'v_ss_print_body');

insert into print_style (reportid, rentid, flagid, isview, reportname, reports, rguid, printername, remotemac, remarks, createuser, editdate) values
(1, -1, 'SS', 0, '销售单', cast('<Report Name="销售单" Guid="5f0c2a4e8b9d4e7fa1c3b5d7e9f1a2b3">
  <Page>
    <Text>销售单 {Main.billcode}  日期：{Main.billdate}</Text>
    <Text>客户：{Main.customer}</Text>
    <Band DataSource="Body">
      <Text>{Body.partcode} {Body.partname} {Body.qty} x {Body.price} = {Body.amount}</Text>
    </Band>
    <Text>合计：{Main.amount}</Text>
  </Page>
</Report>' as blob), '5f0c2a4e8b9d4e7fa1c3b5d7e9f1a2b3', '', '', '系统样式', 'system', '2024-06-01 08:00:00'),
(2, 5022, 'SS', 0, '销售单-前台', cast('<Report Name="销售单-前台" Guid="8a1d3c5e7f9b4d2ea6c8e0f2b4d6a8c1">
  <Page>
    <Text>华东汽配 销售单 {Main.billcode}</Text>
    <Band DataSource="Body">
      <Text>{Body.partname} {Body.qty}</Text>
    </Band>
  </Page>
</Report>' as blob), '8a1d3c5e7f9b4d2ea6c8e0f2b4d6a8c1', 'HP LaserJet 前台', '', '', '11', '2024-06-02 09:30:00'),
(3, 5023, 'SS', 0, '销售单-华南', cast('<Report Name="销售单-华南" Guid="c4e6a8b0d2f44a6c8e0a2c4e6b8d0f21">
  <Page>
    <Text>华南汽配 销售单 {Main.billcode}</Text>
  </Page>
</Report>' as blob), 'c4e6a8b0d2f44a6c8e0a2c4e6b8d0f21', '', '', '', '21', '2024-06-03 10:00:00'),
(4, -1, 'SS', 1, '销售单(数据集)', cast('<Report Name="销售单(数据集)" Guid="e1f3a5c7b9d04f2a8c6e4a2b0d8f6e41">
  <Page>
    <Text>销售单 {Datatable_Report.billcode}</Text>
    <Band DataSource="Datatable_Report1">
      <Text>{Datatable_Report1.partcode} {Datatable_Report1.qty}</Text>
    </Band>
  </Page>
</Report>' as blob), 'e1f3a5c7b9d04f2a8c6e4a2b0d8f6e41', '', '', '系统样式', 'system', '2024-06-01 08:00:00');

insert into print_style_default (rentid, flagid, reportid, picreportid) values (5022, 'SS', 2, null);

insert into ss_bill values
    (9001, 5022, 621, 'SS20240601001', '2024-06-01 10:15:00', '上海顺达汽修厂', 1130, 1, 0, null, null),
    (9002, 5022, 621, 'SS20240601002', '2024-06-01 11:40:00', '浦东捷安汽修', 260, 0, 0, null, null);
insert into ss_bill_item values
    (1, 9001, 'BP-0451', '前刹车片', 2, 280, 560),
    (2, 9001, 'OF-2231', '机油滤清器', 6, 45, 270),
    (3, 9001, 'SP-1180', '火花塞', 4, 75, 300),
    (4, 9002, 'WB-0720', '雨刮片', 4, 65, 260);
