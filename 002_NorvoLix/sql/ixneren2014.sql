create database if not exists ixneren2014 default character set utf8mb4;
use ixneren2014;
create table if not exists resource (
  id int not null auto_increment primary key,
  gui varchar(64),
  rno varchar(64),
  title varchar(500),
  sectitle varchar(500),
  paratitle varchar(500),
  doctype varchar(16),
  orderno varchar(64),
  source varchar(1000),
  refpage varchar(1000),
  sourcemd5 varchar(32),
  filename varchar(255),
  filetype varchar(32),
  subtitle int default 0,
  haspublished int default 0,
  cb_user varchar(64),
  cb_time datetime,
  edit_user varchar(64),
  edit_time datetime
);
create table if not exists course (
  rno varchar(64) not null primary key,
  mainrestype varchar(64),
  mainrescount int default 0
);
