-- Stand-in for the ERP servers: audited sales documents for the tax-invoice hand-over (税控对接): customers with their
-- invoice fields, delivery types, documents of the five transaction types (dnotype 0 销售单, 1 销售退货单, 2 维修单,
-- 3 理赔订单, 4 调拨出库) with their lines; hastax = 1 once handed over (UpdateEnsureThe), ticketno/ticketdate from
-- the tax system (UpdateEnsureTicketno). Amounts come from the lines. Dates are relative to today (this month, and
-- one month back) so the form's default range finds them.

create table deliver_type (id int primary key, rentid int not null, name text not null);
create table ensure_customer (id int primary key, rentid int not null, code text not null, name text not null,
    invoiceunit text, taxpayerno text, invoice_addr text, invoice_tel text, finance_tel text, invoice_bank text,
    invoice_bankno text);
create table ensure_bill (id int primary key, rentid int not null, chainid int not null, dnotype int not null,
    docno text not null, customerid int not null, deliverid int, paymentid int, empname text, remarks text,
    createrdate datetime, auditdate datetime, hastax int not null default 0, ticketno text, ticketdate datetime);
create table ensure_bill_item (id integer primary key, billid int not null, prodcode text, prodname text, unitname text,
    qty decimal, orprice decimal, taxprice decimal, costprice decimal, tax decimal, cpy int default 0,
    tax_categorycode text, packnumber text);

create view v_ensure_bill as
select b.id as Id, b.rentid, b.chainid, b.dnotype,
    case b.dnotype when 0 then '销售单' when 1 then '销售退货单' when 2 then '维修单' when 3 then '理赔订单' else '调拨出库' end as Type,
    b.docno, b.customerid, c.code as customercode, c.name as custname, b.deliverid, d.name as MDELIVENAME,
    b.paymentid, p.name as Mpaymentname, b.createrdate, b.auditdate as AUDITDATE,
    ifnull(t.tlamt, 0) as TLAMT, round(ifnull(t.tlamt, 0) - ifnull(t.autamt, 0), 2) as decamt,
    ifnull(t.autamt, 0) as AUTAMT, ifnull(t.tlfamt, 0) as TLFAMT, b.empname as EMPNAME, b.remarks, b.hastax,
    c.taxpayerno, c.invoiceunit, c.invoice_addr, c.invoice_tel, c.finance_tel, c.invoice_bank, c.invoice_bankno
from ensure_bill b
join ensure_customer c on c.id = b.customerid
left join deliver_type d on d.id = b.deliverid
left join payment p on p.id = b.paymentid
left join (select billid, round(sum(qty * orprice), 2) as tlamt, round(sum(qty * taxprice), 2) as autamt,
    round(sum(qty * costprice), 2) as tlfamt from ensure_bill_item group by billid) t on t.billid = b.id;

insert into deliver_type values (1, 5022, '自提'), (2, 5022, '物流'), (3, 5022, '快递'), (4, 5022, '送货上门'),
    (5, 5023, '自提'), (6, 5023, '物流');

insert into ensure_customer values
    (1, 5022, 'C0001', '上海众力汽配', '上海众力汽配有限公司', '91310115MA1K3LQ21X', '上海市浦东新区川沙路1688号',
        '021-58881234', '021-58881235', '中国工商银行上海川沙支行', '1001262309200123456'),
    (2, 5022, 'C0002', '苏州华通修理厂', '苏州华通汽车维修服务有限公司', '91320505MA1MXT8U4K', '苏州市高新区长江路318号',
        '0512-66801122', '0512-66801123', '中国银行苏州高新区支行', '5312 6071 8890'),
    (3, 5022, 'C0003', '散客', '', '', '', '', '', '', ''),
    (4, 5022, 'C0004', '杭州顺达物流', '杭州顺达物流有限公司', '91330104MA27WQ9P0D', '杭州市江干区九堡路77号',
        '0571-86905566', '0571-86905567', '招商银行杭州九堡支行', '571908812310601');

-- 本月的单据（今天审核）与上月的两张
insert into ensure_bill values
    (1, 5022, 621, 0, 'XS00001', 1, 2, 2, '王敏', '月底对账', datetime('now', 'localtime', 'start of day', '+8 hours'),
        datetime('now', 'localtime', 'start of day', '+9 hours'), 0, null, null),
    (2, 5022, 621, 0, 'XS00002', 2, 1, 1, '李强', '', datetime('now', 'localtime', 'start of day', '+8 hours'),
        datetime('now', 'localtime', 'start of day', '+10 hours'), 0, null, null),
    (3, 5022, 621, 1, 'XT00001', 1, 1, 2, '王敏', '退回错发件', datetime('now', 'localtime', 'start of day', '+9 hours'),
        datetime('now', 'localtime', 'start of day', '+11 hours'), 0, null, null),
    (4, 5022, 621, 2, 'WX00001', 3, 1, 1, '赵刚', '更换机油', datetime('now', 'localtime', 'start of day', '+9 hours'),
        datetime('now', 'localtime', 'start of day', '+12 hours'), 0, null, null),
    (5, 5022, 621, 3, 'LP00001', 4, 3, 3, '李强', '保险理赔', datetime('now', 'localtime', 'start of day', '+10 hours'),
        datetime('now', 'localtime', 'start of day', '+13 hours'), 0, null, null),
    (6, 5022, 621, 4, 'DB00001', 2, 4, 2, '赵刚', '', datetime('now', 'localtime', 'start of day', '+10 hours'),
        datetime('now', 'localtime', 'start of day', '+14 hours'), 0, null, null),
    (7, 5022, 621, 0, 'XS00003', 4, 2, 3, '王敏', '', datetime('now', 'localtime', 'start of day', '+11 hours'),
        datetime('now', 'localtime', 'start of day', '+15 hours'), 1, null, null),
    (8, 5022, 621, 0, 'XS00004', 1, 2, 2, '李强', '', datetime('now', 'localtime', 'start of month', '-20 days', '+9 hours'),
        datetime('now', 'localtime', 'start of month', '-20 days', '+10 hours'), 0, null, null),
    (9, 5022, 621, 0, 'XS00005', 2, 1, 1, '王敏', '', datetime('now', 'localtime', 'start of month', '-10 days', '+9 hours'),
        datetime('now', 'localtime', 'start of month', '-10 days', '+10 hours'), 1, '04512877', date('now', 'localtime', 'start of month', '-9 days')),
    (10, 5022, 622, 0, 'XS10001', 2, 1, 1, '周洁', '', datetime('now', 'localtime', 'start of day', '+8 hours'),
        datetime('now', 'localtime', 'start of day', '+9 hours'), 0, null, null);

-- 杭州顺达物流的批量销售单 XS20001…XS20036（本月，翻页用）
with recursive n(i) as (select 1 union all select i + 1 from n where i < 36)
insert into ensure_bill select 100 + i, 5022, 621, 0, 'XS2' || printf('%04d', i), 4, 2, 2, '周洁', '批量发货',
    datetime('now', 'localtime', 'start of day', '+7 hours'), datetime('now', 'localtime', 'start of day', '+7 hours', '+' || i || ' minutes'),
    0, null, null from n;

insert into ensure_bill_item (billid, prodcode, prodname, unitname, qty, orprice, taxprice, costprice, tax, cpy, tax_categorycode, packnumber) values
    (1, 'BOS-0451103', '博世机油滤清器', '个', 20, 38, 35, 22, 0.13, 0, '1090108050000000000', '1x50'),
    (1, 'NGK-BKR6E', 'NGK火花塞', '支', 40, 28, 26.5, 15, 0.13, 0, '1090108030000000000', '4x25'),
    (1, 'SHL-HX7-4L', '壳牌喜力HX7机油 4L', '桶', 12, 198, 188, 150, 0.13, 1, '1070213040000000000', '1x4'),
    (2, 'VAL-BP2231', '法雷奥刹车片', '套', 6, 260, 240, 170, 0.13, 0, '1090108990000000000', '1x10'),
    (3, 'NGK-BKR6E', 'NGK火花塞', '支', -8, 28, 26.5, 15, 0.13, 0, '1090108030000000000', '4x25'),
    (4, 'SHL-HX7-4L', '壳牌喜力HX7机油 4L', '桶', 1, 198, 198, 150, 0.13, 1, '1070213040000000000', '1x4'),
    (4, 'BOS-0451103', '博世机油滤清器', '个', 1, 38, 38, 22, 0.13, 0, '1090108050000000000', '1x50'),
    (5, 'VAL-BP2231', '法雷奥刹车片', '套', 2, 260, 260, 170, 0.13, 0, '1090108990000000000', '1x10'),
    (6, 'BOS-0451103', '博世机油滤清器', '个', 50, 22, 22, 22, 0.13, 0, '1090108050000000000', '1x50'),
    (7, 'MAN-C2433', '曼牌空气滤清器', '个', 30, 65, 60, 41, 0.13, 0, '1090108050000000000', '1x20'),
    (8, 'VAL-BP2231', '法雷奥刹车片', '套', 4, 260, 250, 170, 0.13, 0, '1090108990000000000', '1x10'),
    (9, 'MAN-C2433', '曼牌空气滤清器', '个', 10, 65, 62, 41, 0.13, 0, '1090108050000000000', '1x20'),
    (10, 'NGK-BKR6E', 'NGK火花塞', '支', 16, 28, 27, 15, 0.13, 0, '1090108030000000000', '4x25');

insert into ensure_bill_item (billid, prodcode, prodname, unitname, qty, orprice, taxprice, costprice, tax, cpy, tax_categorycode, packnumber)
select id, 'MAN-C2433', '曼牌空气滤清器', '个', 2 + id % 5, 65, 61, 41, 0.13, 0, '1090108050000000000', '1x20'
from ensure_bill where id > 100;
