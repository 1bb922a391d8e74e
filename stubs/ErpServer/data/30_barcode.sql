-- Stand-in for the ERP servers: what the label forms print. Parts (bc_part), stock per warehouse with its shelf
-- (bc_stock, shelf list bc_shelf), documents of every bill type with their lines (bc_bill, bc_bill_line, batches of
-- batch-controlled lines bc_batch), and the views the client's strwhere/orderBy fragments address as v:
-- barcode_master_<typeid> (GetBarCodeMaster) and barcode_detail_<typeid> (GetBarCodeDetail), with the Chinese
-- columns the forms show and the plain ones they read (detailId, prodid, whid, bznumber, printNumber …).
-- 条形码 = 基本条码 + the pack size in three digits (the forms rewrite those digits); 打印张数 = labels by package.
-- Printing writes back: bc_bill_line.printed / bc_batch.printed (已打印数), bc_stock.isreplay (是否重打).
-- Label templates on the server are print_style rows (data/20_printstyle.sql) with flagid 'LABEL_' + bill type.

create table bc_part (id int primary key, rentid int not null, code text not null, oldcode text, name text not null,
    spec text, drawingno text, drawingnumbers_ text, address text, fitcar text, brand text, featurecodes text,
    category text, referscode text, barcode text not null, bznumber int not null default 1,
    isbatchcontrol int not null default 0, supplier text, supplierpy text, price decimal, isstop int not null default 0);
create table bc_shelf (id integer primary key autoincrement, rentid int not null, chainid int not null, whid int not null,
    code text not null);
create table bc_stock (id int primary key, rentid int not null, chainid int not null, whid int not null, prodid int not null,
    stkname text, qty decimal not null, isreplay int not null default 0, matchtime datetime, storeflag int not null default 1);
create table bc_bill (id int primary key, rentid int not null, chainid int not null, typeid text not null,
    billcode text not null, billdate datetime, indate datetime, object text, objectpy text, creater text,
    paymentid int, routeid int, state text, assemblymid int not null default 0);
create table bc_bill_line (id int primary key, mid int not null, prodid int not null, whid int, inwhid int,
    qty decimal, realqty decimal, paperqty decimal, packages int, price decimal, printed int not null default 0);
create table bc_batch (id int primary key, lineid int not null, batchcode text not null, prodbarcode text not null,
    batchtime datetime, qty decimal not null, printed int not null default 0);

insert into bc_part values
    (101, 5022, 'BJ-1001', 'OLD1001', '机油滤清器', '90915-YZZE1', 'TY90915', 'TY-90915-A', '日本', '卡罗拉', '丰田', 'JYLQQ',
        '滤清器', 'C110', '6901001001', 10, 0, '上海丰田配件', 'shftpj', 35, 0),
    (102, 5022, 'BJ-1002', 'OLD1002', '空气滤清器', '17801-0H050', 'TY17801', '', '中国', '凯美瑞', '丰田', 'KQLQQ',
        '滤清器', 'A220', '6901001002', 5, 0, '上海丰田配件', 'shftpj', 48, 0),
    (103, 5022, 'BJ-2001', 'OLD2001', '刹车片(前)', '0986AB1234', 'BS0986', '', '德国', '帕萨特', '博世', 'SCP',
        '制动', 'B330', '6901002001', 4, 1, '博世汽车部件', 'bsqcbj', 160, 0),
    (104, 5022, 'BJ-3001', 'OLD3001', '火花塞', 'BKR6E', 'NGK6E', '', '日本', '思域', 'NGK', 'HHS',
        '点火', 'N440', '6901003001', 4, 0, '博世汽车部件', 'bsqcbj', 22, 0),
    (105, 5022, 'YG-3002', 'OLD-7788', '雨刮片', '24寸', 'YG24', '', '中国', '卡罗拉', '博世', 'YGP',
        '雨刮', 'W550', '6901003002', 1, 0, '上海丰田配件', 'shftpj', 30, 1),
    (201, 5023, 'HN-1001', 'HN1001', '机油滤清器', '90915-YZZE1', 'TY90915', '', '日本', '卡罗拉', '丰田', 'JYLQQ',
        '滤清器', 'C110', '6902001001', 10, 0, '广州丰田配件', 'gzftpj', 36, 0);

insert into bc_shelf (id, rentid, chainid, whid, code) values
    (1, 5022, 621, 1, 'A-01-01'), (2, 5022, 621, 1, 'A-01-02'), (3, 5022, 621, 1, 'B-02-01'), (4, 5022, 621, 2, 'T-01-01'),
    (5, 5022, 622, 3, 'S-01-01');

-- A-03-05 and T-02-01 are shelves the stock uses but the shelf list lacks (提取配件库存货架 adds them).
insert into bc_stock values
    (1, 5022, 621, 1, 101, 'A-01-01', 20, 0, datetime('now', 'localtime', '-3 days'), 1),
    (2, 5022, 621, 1, 102, 'A-01-02', 8, 0, datetime('now', 'localtime', '-3 days'), 1),
    (3, 5022, 621, 1, 103, 'B-02-01', 12, 1, datetime('now', 'localtime', '-20 days'), 1),
    (4, 5022, 621, 2, 101, 'T-01-01', 3, 0, datetime('now', 'localtime', '-1 days'), 1),
    (5, 5022, 621, 1, 104, null, 0, 0, null, 1),
    (6, 5022, 621, 1, 105, 'A-03-05', 6, 0, datetime('now', 'localtime', '-2 days'), 1),
    (7, 5022, 621, 2, 104, 'T-02-01', 2, 0, datetime('now', 'localtime', '-2 days'), 1),
    (8, 5022, 622, 3, 101, 'S-01-01', 10, 0, datetime('now', 'localtime', '-3 days'), 1),
    (9, 5022, 621, 1, 102, 'A-01-02', 5, 0, null, 0);

-- Documents: today / yesterday so the forms' default date ranges find them, one older (outside the last 7 days).
insert into bc_bill (id, rentid, chainid, typeid, billcode, billdate, indate, object, objectpy, creater, paymentid, routeid, state, assemblymid) values
    (1001, 5022, 621, 'PP', 'PP2406001', datetime('now', 'localtime', '-1 days'), datetime('now', 'localtime', '-1 days'), '上海丰田配件', 'shftpj', '管理员', null, null, null, 0),
    (1002, 5022, 621, 'PP', 'PP2406002', datetime('now', 'localtime'), datetime('now', 'localtime'), '博世汽车部件', 'bsqcbj', '管理员', null, null, null, 0),
    (1003, 5022, 621, 'PP', 'PP2405009', datetime('now', 'localtime', '-30 days'), datetime('now', 'localtime', '-30 days'), '上海丰田配件', 'shftpj', '管理员', null, null, null, 0),
    (1004, 5022, 622, 'PP', 'PP2406101', datetime('now', 'localtime'), datetime('now', 'localtime'), '上海丰田配件', 'shftpj', '店员', null, null, null, 0),
    (1011, 5022, 621, 'PO', 'PO2406001', datetime('now', 'localtime', '-1 days'), null, '上海丰田配件', 'shftpj', '管理员', null, null, null, 0),
    (1021, 5022, 621, 'SK', 'SK2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), null, null, '管理员', null, null, null, 0),
    (1022, 5022, 621, 'SE', 'SE2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), null, null, '管理员', null, null, null, 0),
    (1031, 5022, 621, 'OI', 'OI2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '配件组装', null, '管理员', null, null, null, 0),
    (1032, 5022, 621, 'OO', 'OO2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '配件拆分', null, '管理员', null, null, null, 0),
    (1041, 5022, 621, 'SS', 'SS2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '浦东汽修厂', 'pdqxc', '管理员', 1, 1, null, 0),
    (1042, 5022, 621, 'SQ', 'SQ2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '浦东汽修厂', 'pdqxc', '管理员', null, null, null, 0),
    (1043, 5022, 621, 'SO', 'SO2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '徐汇汽车服务', 'xhqcfw', '管理员', null, null, null, 0),
    (1044, 5022, 621, 'SM', 'SM2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), null, null, '管理员', null, null, null, 0),
    (1045, 5022, 621, 'SL', 'SL2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '博世汽车部件', 'bsqcbj', '管理员', null, null, null, 0),
    (1046, 5022, 621, 'PD', 'PD2406001', datetime('now', 'localtime'), null, null, null, '管理员', null, null, null, 0),
    (1047, 5022, 621, 'PK', 'PK2406001', datetime('now', 'localtime'), null, '浦东汽修厂', 'pdqxc', '管理员', null, null, null, 0),
    (1048, 5022, 621, 'PK', 'PK2406002', datetime('now', 'localtime'), null, '徐汇汽车服务', 'xhqcfw', '管理员', null, null, null, 1047),
    (1049, 5022, 621, 'ET', 'ET2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '浦东汽修厂', 'pdqxc', '管理员', null, null, null, 0),
    (1051, 5022, 621, 'ST', 'ST2406001', datetime('now', 'localtime'), datetime('now', 'localtime'), '浦东汽修厂', 'pdqxc', '管理员', 1, 1, null, 0),
    (1052, 5022, 621, 'ST', 'ST2406002', datetime('now', 'localtime'), datetime('now', 'localtime'), '徐汇汽车服务', 'xhqcfw', '店员', 2, 2, null, 0),
    (1061, 5022, 621, 'TP', 'TP2406001', datetime('now', 'localtime'), null, '浦东汽修厂', 'pdqxc', '管理员', null, null, null, 0),
    (1071, 5022, 621, 'SD', 'SD2406001', datetime('now', 'localtime'), null, '浦东汽修厂', 'pdqxc', '管理员', null, 1, '已审核', 0),
    (1072, 5022, 621, 'SD', 'SD2406002', datetime('now', 'localtime'), null, '徐汇汽车服务', 'xhqcfw', '管理员', null, 2, '新增', 0);

-- Lines: qty is the line's quantity (SK/SE: 盈亏数; SM/SL: 入库数), whid the warehouse (SM: out, inwhid: in),
-- packages the number of packages (SD 件数).
insert into bc_bill_line (id, mid, prodid, whid, inwhid, qty, realqty, paperqty, packages, price) values
    (10011, 1001, 101, 1, null, 25, null, null, null, 35), (10012, 1001, 103, 1, null, 8, null, null, null, 160),
    (10013, 1001, 102, 1, null, 5, null, null, null, 48),
    (10021, 1002, 104, 1, null, 12, null, null, null, 22), (10022, 1002, 105, 1, null, 3, null, null, null, 30),
    (10031, 1003, 101, 1, null, 10, null, null, null, 35),
    (10041, 1004, 101, 3, null, 6, null, null, null, 35),
    (10111, 1011, 101, 1, null, 30, null, null, null, 35), (10112, 1011, 102, 1, null, 10, null, null, null, 48),
    (10211, 1021, 101, 1, null, -3, 17, 20, null, 35), (10212, 1021, 102, 1, null, 2, 10, 8, null, 48),
    (10221, 1022, 103, 1, null, 1, 13, 12, null, 160), (10222, 1022, 104, 1, null, -2, 0, 2, null, 22),
    (10311, 1031, 104, 1, null, 9, null, null, null, 22), (10312, 1031, 103, 1, null, 4, null, null, null, 160),
    (10321, 1032, 102, 1, null, 6, null, null, null, 48),
    (10411, 1041, 101, 1, null, 12, null, null, null, 45), (10412, 1041, 104, 1, null, 3, null, null, null, 30),
    (10421, 1042, 102, 1, null, 4, null, null, null, 60),
    (10431, 1043, 101, 1, null, 2, null, null, null, 45),
    (10441, 1044, 101, 1, 2, 15, null, null, null, 35), (10442, 1044, 104, 1, 2, 4, null, null, null, 22),
    (10451, 1045, 103, 1, null, 6, null, null, null, 160),
    (10461, 1046, 105, 1, null, 2, null, null, null, 30),
    (10471, 1047, 101, 1, null, 3, null, null, null, 35), (10472, 1047, 102, 1, null, 7, null, null, null, 48),
    (10481, 1048, 104, 1, null, 1, null, null, null, 22),
    (10491, 1049, 101, 1, null, 5, null, null, null, 45),
    (10511, 1051, 101, 2, null, 7, null, null, null, 45), (10512, 1051, 102, 1, null, 1, null, null, null, 60),
    (10521, 1052, 104, 2, null, 6, null, null, null, 30),
    (10611, 1061, 101, 2, null, 25, null, null, null, 45), (10612, 1061, 105, 2, null, 2, null, null, null, 38),
    (10711, 1071, 101, 1, null, 20, null, null, 3, 45), (10712, 1071, 104, 1, null, 8, null, null, 1, 30),
    (10721, 1072, 102, 1, null, 5, null, null, 2, 60);

insert into bc_batch values
    (1, 10012, 'B240601', '6901002001B240601', date('now', 'localtime', '-40 days'), 5, 0),
    (2, 10012, 'B240602', '6901002001B240602', date('now', 'localtime', '-10 days'), 3, 0),
    (3, 10312, 'B240603', '6901002001B240603', date('now', 'localtime', '-5 days'), 4, 0);

-- 一行明细：配件、仓位、包装数、条码
create view bc_line as
select l.id as detailId, l.mid, b.rentid, b.chainid, b.typeid, l.prodid, p.code as prodcode, l.whid, l.inwhid,
    p.code as 配件编码, p.name as 配件名称, p.spec as 规格, p.address as 产地, p.fitcar as 适用车型, p.barcode as 基本条码,
    p.barcode || printf('%03d', p.bznumber) as 条形码, printf('%03d', p.bznumber) as 包装数, p.bznumber,
    p.isbatchcontrol as isbatchcontrol_, p.supplier as 配件资料供应商, s.id as stkid, k.stkname as 仓位,
    l.qty, l.realqty, l.paperqty, l.packages, l.price as 单价, l.qty * l.price as 金额, l.printed as 已打印数,
    ceil(abs(l.qty) * 1.0 / max(p.bznumber, 1)) as 打印张数
from bc_bill_line l join bc_bill b on b.id = l.mid join bc_part p on p.id = l.prodid
    left join bc_stock k on k.rentid = b.rentid and k.chainid = b.chainid and k.whid = l.whid and k.prodid = l.prodid and k.storeflag = 1
    left join bc_shelf s on s.rentid = k.rentid and s.chainid = k.chainid and s.whid = k.whid and s.code = k.stkname;

-- 单据列表
create view barcode_master_pp as select b.id as ID, b.billcode as 单号, b.indate as 入库日期, b.object as 供应商名称,
    (select sum(l.qty * l.price) from bc_bill_line l where l.mid = b.id) as 总金额, b.creater as 建立人名称,
    b.objectpy as customerpycode, b.rentid, b.chainid from bc_bill b where b.typeid = 'PP';
create view barcode_master_po as select b.id as ID, b.billcode as 单号, b.billdate as 单据日期, b.object as 供应商名称,
    (select sum(l.qty * l.price) from bc_bill_line l where l.mid = b.id) as 订货金额, b.creater as 建立人名称,
    b.objectpy as customerpycode, b.rentid, b.chainid from bc_bill b where b.typeid = 'PO';
create view bc_master as select b.id as ID, b.typeid, b.billcode as 单号, b.indate as 入库日期, b.billdate as 单据日期,
    b.object as 对象, (select sum(l.qty * l.price) from bc_bill_line l where l.mid = b.id) as 总金额, b.creater as 建立人名称,
    b.objectpy as customerpycode, b.rentid, b.chainid from bc_bill b;
create view barcode_master_sk as select ID, 单号, 入库日期, 总金额, 建立人名称, rentid, chainid from bc_master where typeid = 'SK';
create view barcode_master_se as select ID, 单号, 入库日期, 总金额, 建立人名称, rentid, chainid from bc_master where typeid = 'SE';
create view barcode_master_oi as select ID, 单号, 入库日期, 对象 as 类型, 总金额, 建立人名称, rentid, chainid from bc_master where typeid = 'OI';
create view barcode_master_oo as select ID, 单号, 入库日期, 对象 as 类型, 总金额, 建立人名称, rentid, chainid from bc_master where typeid = 'OO';
create view barcode_master_ss as select ID, 单号, 入库日期, 对象 as 客户名称, 总金额, 建立人名称, customerpycode, rentid, chainid from bc_master where typeid = 'SS';
create view barcode_master_sq as select ID, 单号, 入库日期, 对象 as 客户名称, 总金额, 建立人名称, customerpycode, rentid, chainid from bc_master where typeid = 'SQ';
create view barcode_master_so as select ID, 单号, 入库日期, 对象 as 客户名称, 总金额, 建立人名称, customerpycode, rentid, chainid from bc_master where typeid = 'SO';
create view barcode_master_et as select ID, 单号, 入库日期, 对象 as 客户名称, 总金额, 建立人名称, customerpycode, rentid, chainid from bc_master where typeid = 'ET';
create view barcode_master_sm as select ID, 单号, 入库日期, 总金额 as 移货总金额, 建立人名称, rentid, chainid from bc_master where typeid = 'SM';
create view barcode_master_sl as select ID, 单号, 入库日期, 对象 as 供应商名称, 总金额, 建立人名称, customerpycode, rentid, chainid from bc_master where typeid = 'SL';
create view barcode_master_pd as select ID, 单号, 单据日期, 总金额, 建立人名称, rentid, chainid from bc_master where typeid = 'PD';
create view barcode_master_st as select b.id as ID, b.billcode as 单号, b.object as 客户名称, p.name as 结算方式, r.name as 线路,
    b.creater as 建立人名称, b.billdate as 开单日期, b.indate as 入库日期, b.objectpy as customerpycode, b.rentid, b.chainid
    from bc_bill b left join payment p on p.id = b.paymentid left join route r on r.id = b.routeid where b.typeid = 'ST';
create view barcode_master_tp as select ID, 单号, 对象 as 客户名称, 建立人名称, 单据日期 as 开单日期, customerpycode, rentid, chainid
    from bc_master where typeid = 'TP';
create view barcode_master_sd as select b.id as ID, b.billcode as 单号, b.object as 收货单位, r.name as 线路, b.state as 状态,
    b.billdate as 创建日期, b.rentid, b.chainid from bc_bill b left join route r on r.id = b.routeid where b.typeid = 'SD';
-- 配件报损：列表即明细行（组装生成的单据 assemblymid <> 0）
create view barcode_master_pk as select x.mid as ID, b.billcode as 单号, b.billdate as 单据日期, b.object as 对象, x.配件编码, x.配件名称,
    x.产地, x.基本条码, x.条形码, x.仓位, x.qty as 数量, x.包装数, x.打印张数, x.detailId, x.prodid, x.prodcode, x.whid, x.stkid,
    x.bznumber, x.qty as printNumber, b.assemblymid, b.rentid, b.chainid from bc_line x join bc_bill b on b.id = x.mid where b.typeid = 'PK';

-- 单据明细
create view barcode_detail_pp as select detailId, mid, rentid, chainid, prodid, prodcode, whid, stkid, 配件编码, 配件名称, 产地,
    适用车型, 基本条码, 条形码, 仓位, qty as 数量, 包装数, 打印张数, 已打印数,
    case when 已打印数 > 0 then '已打印' else '未打印' end as 状态, 单价, 金额, bznumber, qty as printNumber,
    qty as printNumberBatch, isbatchcontrol_, '' as batchcode, '' as 批次条码, '' as 批次时间, 0 as rowflagid
    from bc_line where typeid = 'PP';
create view barcode_detail_ppyc as select x.detailId, x.mid, x.rentid, x.chainid, x.prodid, x.prodcode, x.whid, x.stkid, x.配件编码,
    x.配件名称, x.产地, x.适用车型, x.基本条码, x.条形码, x.仓位, t.batchcode as 批次号, t.prodbarcode as 批次条码, t.batchtime as 批次时间,
    t.qty as 数量, x.包装数, ceil(t.qty * 1.0 / max(x.bznumber, 1)) as 打印张数, t.printed as 已打印数,
    case when t.printed > 0 then '已打印' else '未打印' end as 状态, x.单价, t.qty * x.单价 as 金额, x.bznumber,
    x.qty as printNumber, t.qty as printNumberBatch, 1 as isbatchcontrol_, t.batchcode, t.id as rowflagid
    from bc_line x join bc_batch t on t.lineid = x.detailId where x.typeid = 'PP';
create view barcode_detail_po as select detailId, mid, rentid, chainid, prodid, prodcode, whid, stkid, 配件编码, 配件名称, 产地,
    适用车型, 基本条码, 条形码, 仓位, qty as 数量, 包装数, 打印张数, 已打印数,
    case when 已打印数 > 0 then '已打印' else '未打印' end as 状态, 单价, 金额, bznumber, qty as printNumber,
    qty as printNumberBatch, isbatchcontrol_, '' as batchcode, '' as 批次条码, '' as 批次时间, 0 as rowflagid
    from bc_line where typeid = 'PO';
create view barcode_detail_sk as select detailId, mid, rentid, chainid, prodid, prodcode, whid, stkid, 配件编码, 配件名称, 产地,
    基本条码, 条形码, 仓位, qty as 盈亏数, realqty as 实盘数, paperqty as 账面数, 包装数, 打印张数, 单价, 金额, 配件资料供应商,
    bznumber, qty, realqty, paperqty, qty as printNumber from bc_line where typeid = 'SK';
create view barcode_detail_se as select detailId, mid, rentid, chainid, prodid, prodcode, whid, stkid, 配件编码, 配件名称, 产地,
    基本条码, 条形码, 仓位, qty as 盈亏数, realqty as 实盘数, paperqty as 账面数, 包装数, 打印张数, 单价, 金额,
    bznumber, qty, realqty, paperqty, qty as printNumber from bc_line where typeid = 'SE';
create view bc_detail as select detailId, mid, typeid, rentid, chainid, prodid, prodcode, whid, stkid, 配件编码, 配件名称, 产地,
    适用车型, 基本条码, 条形码, 仓位, qty as 数量, 包装数, 打印张数, 单价, 金额, bznumber, qty as printNumber from bc_line;
create view barcode_detail_oi as select d.*, coalesce(t.batchcode, '') as batchcode from bc_detail d
    left join bc_batch t on t.lineid = d.detailId where d.typeid = 'OI';
create view barcode_detail_oo as select * from bc_detail where typeid = 'OO';
create view barcode_detail_pd as select * from bc_detail where typeid = 'PD';
create view barcode_detail_pk as select * from bc_detail where typeid = 'PK';
create view barcode_detail_sq as select * from bc_detail where typeid = 'SQ';
create view barcode_detail_so as select * from bc_detail where typeid = 'SO';
create view barcode_detail_et as select * from bc_detail where typeid = 'ET';
create view barcode_detail_ss as select d.*, d.数量 as lqty from bc_detail d where typeid = 'SS';
create view barcode_detail_sm as select x.detailId, x.mid, x.rentid, x.chainid, x.prodid, x.prodcode, x.whid, x.stkid, x.配件编码,
    x.配件名称, x.产地, x.基本条码, x.条形码, x.仓位 as 移出仓位, k.stkname as 移入仓位, x.qty as 入库数, x.包装数, x.打印张数, x.单价, x.金额,
    x.配件资料供应商 as 供应商名称, x.whid as outwhid, x.inwhid, x.bznumber
    from bc_line x left join bc_stock k on k.rentid = x.rentid and k.chainid = x.chainid and k.whid = x.inwhid and k.prodid = x.prodid
    where x.typeid = 'SM';
create view barcode_detail_sl as select detailId, mid, rentid, chainid, prodid, prodcode, whid, stkid, 配件编码, 配件名称, 产地,
    基本条码, 条形码, 仓位, qty as 入库数, 包装数, 打印张数, 单价, 金额, 配件资料供应商 as 供应商名称, whid as outwhid, bznumber
    from bc_line where typeid = 'SL';
create view barcode_detail_st as select detailId, mid, rentid, chainid, prodid, prodcode, whid as wid, whid, stkid, 配件编码, 配件名称,
    产地, 基本条码, 条形码, 仓位, qty as 数量, 包装数, 打印张数, 已打印数, 单价, 金额, 配件资料供应商, bznumber
    from bc_line where typeid = 'ST';
create view barcode_detail_tp as select detailId, mid, rentid, chainid, prodid, prodcode, whid as wid, whid, stkid, 配件编码, 配件名称,
    产地, 基本条码, 条形码, 仓位, qty as 数量, 包装数, 打印张数, 单价, 金额, bznumber
    from bc_line where typeid = 'TP';
create view barcode_detail_sd as select x.detailId, x.mid, x.rentid, x.chainid, x.prodid, x.prodcode, x.whid, x.配件编码, x.配件名称,
    x.产地, x.条形码, x.qty as 数量, x.packages as 件数, b.object as 收货单位, b.billcode as 单号, x.packages as 打印张数, x.packages
    from bc_line x join bc_bill b on b.id = x.mid where x.typeid = 'SD';

-- 库存配件（补打条码、货架标签）与配件档案
create view barcode_detail_kc as select k.id as whprodid, 0 as rowflagid, k.rentid, k.chainid, k.whid, w.name as 仓库, s.id as stkid,
    k.stkname as 仓位, k.prodid, p.code as prodcode, p.code as 配件编码, p.name as 配件名称, p.spec as 规格, p.drawingno as 图号,
    p.address as 产地, p.fitcar as 适用车型, p.brand as 品牌, p.category as 类别, p.referscode as 厂家编码, p.supplier as 供应商,
    p.barcode as 基本条码, p.barcode || printf('%03d', p.bznumber) as 条形码, printf('%03d', p.bznumber) as 包装数, k.qty as 库存数,
    ceil(k.qty * 1.0 / max(p.bznumber, 1)) as 打印张数, case when k.isreplay = 1 then '是' else '否' end as 是否重打,
    k.matchtime as 匹配时间, p.price as 单价, k.qty * p.price as 金额, k.qty, k.qty as printNumber, k.qty as printNumberBatch,
    p.bznumber, p.isbatchcontrol as isbatchcontrol_, p.oldcode, p.drawingnumbers_, p.featurecodes, p.supplierpy as customerpycode,
    k.isreplay, p.isstop, k.storeflag
    from bc_stock k join bc_part p on p.id = k.prodid join store w on w.id = k.whid
    left join bc_shelf s on s.rentid = k.rentid and s.chainid = k.chainid and s.whid = k.whid and s.code = k.stkname;
create view barcode_detail_pa as select p.id as prodid, p.code as prodcode, p.code as 配件编码, p.name as 配件名称, p.spec as 规格,
    p.drawingno as 图号, p.address as 产地, p.fitcar as 适用车型, p.brand as 品牌, p.barcode as 基本条码,
    p.barcode || printf('%03d', p.bznumber) as 条形码, printf('%03d', p.bznumber) as 包装数, 1 as 打印张数, p.rentid, c.chainid
    from bc_part p join chain c on c.rentid = p.rentid;

-- 服务器上的标签样式：每种在线单据一个系统样式，华东另有一个退货标签
insert into print_style (rentid, flagid, isview, reportname, reports, rguid, printername, remotemac, remarks, createuser)
select -1, 'LABEL_' || t.code, 0, '配件标签', cast('<Report Name="配件标签" Guid="7c2e4a9f1b3d4e5fa6b7c8d9e0f1a2b3">
  <Page>
    <Band DataSource="BarCode">
      <Text>{BarCode.配件名称}  {BarCode.配件编码}</Text>
      <Text>产地：{BarCode.产地}</Text>
      <Text>条码：{BarCode.条形码}</Text>
      <Text>------------------------------</Text>
    </Band>
  </Page>
</Report>' as blob), '7c2e4a9f1b3d4e5fa6b7c8d9e0f1a2b3', '', '', '系统样式', 'system'
from (select 'PP' as code union all select 'SK' union all select 'SE' union all select 'OI' union all select 'OO'
    union all select 'SS' union all select 'ET' union all select 'ST' union all select 'TP') t;
insert into print_style (rentid, flagid, isview, reportname, reports, rguid, printername, remotemac, remarks, createuser)
values (5022, 'LABEL_ST', 0, '退货标签-华东', cast('<Report Name="退货标签-华东" Guid="3b5d7f9a1c2e4a6b8d0f2a4c6e8b0d21">
  <Page>
    <Band DataSource="BarCode">
      <Text>华东汽配 退货 {BarCode.配件编码} {BarCode.配件名称}</Text>
      <Text>{BarCode.条形码}  操作员：{BarCode.usercode}</Text>
      <Text>------------------------------</Text>
    </Band>
  </Page>
</Report>' as blob), '3b5d7f9a1c2e4a6b8d0f2a4c6e8b0d21', '', '', '', 'admin');
