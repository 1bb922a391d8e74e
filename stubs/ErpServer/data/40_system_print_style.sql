-- Stand-in for the data centre: the platform's system label templates (.mrt, the report-engine stand-in's XML
-- format) that 打印模板同步 downloads into labelModel (groupkey XX → labelModel/div, else labelModel/part) and
-- 打印模板同步到云端 uploads, kept as the bytes sent; and the platform administrator account (code X0001) whose
-- password those two forms ask for. pwd holds what the client sends: BLLBarCode.DesEncrypt(password);
-- X0001's password is sync@2024.

create table system_print_style (id integer primary key autoincrement, groupkey text not null, groupname text not null,
    stylename text not null, stylecontent blob, editdate datetime default (datetime('now', 'localtime')),
    unique (groupkey, stylename));
create table platform_account (code text primary key, name text, pwd text not null);

insert into platform_account values ('X0001', '平台管理员', 'kCF0Pe/r6mfaAHTbSiK5BQ==');

insert into system_print_style (groupkey, groupname, stylename, stylecontent, editdate) values
('PA', '配件', '配件标签-系统', cast('<Report Name="配件标签-系统" Guid="3b5d7f9a1c2e4a6b8d0f2a4c6e8b0d12">
  <Page>
    <Band DataSource="BarCode">
      <Text>{BarCode.配件名称}</Text>
      <Text>{BarCode.配件编码}  {BarCode.条形码}</Text>
      <Text>------------------------------</Text>
    </Band>
  </Page>
</Report>' as blob), '2024-05-20 08:00:00'),
('XX', '货架', '货架标签-系统', cast('<Report Name="货架标签-系统" Guid="9c1e3a5b7d0f4b2c8e6a4c2e0a8f6d34">
  <Page>
    <Band DataSource="BarCode">
      <Text>{BarCode.仓库} / {BarCode.仓位}</Text>
      <Text>------------------------------</Text>
    </Band>
  </Page>
</Report>' as blob), '2024-05-20 08:00:00');
