create database if not exists veldera default character set utf8mb4;
use veldera;
create table if not exists resource (
  id int not null auto_increment primary key,
  gui varchar(64),
  meeting_id varchar(64),
  title varchar(500),
  source varchar(1000),
  ref_page varchar(1000),
  source_md5 varchar(32),
  file_name varchar(255),
  has_published int default 0
);
