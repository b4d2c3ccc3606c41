-- Tables of the personal edition's SQLite file (MineVoUserData\AppData\db_spt_1_0_0_27.db), as the sqlite_* classes
-- and sys_attach of MineVo.DAL read and write them. Prefix spt_ (attachments: net_).
create table spt_learn_class (id integer primary key autoincrement, channel_id integer default 0, title nvarchar(100),
  call_index nvarchar(50) default '', parent_id integer default 0, class_list nvarchar(500) default '', class_layer integer default 1);
create table spt_learn_class_role (role_id integer, category_id integer);
create table spt_learn_category (id integer primary key autoincrement, channel_id integer default 0, title nvarchar(100),
  call_index nvarchar(50) default '', parent_id integer default 0, class_list nvarchar(500) default '', class_layer integer default 1);
create table spt_learn_major (id integer primary key autoincrement, category_id integer default 0, title nvarchar(100),
  sub_title nvarchar(100) default '', call_index nvarchar(50) default '', package_list nvarchar(500) default '', is_default integer default 0);
create table spt_learn_question_danxuan (id integer primary key, category_id integer default 0, element_type nvarchar(50),
  content ntext, img_url nvarchar(255) default '', options_json ntext, standard_answer nvarchar(500), standard_score integer default 0,
  details ntext, answer nvarchar(500) default '', score integer default 0, is_correct integer default 0, is_show integer default 1,
  status integer default 0, number integer default 0, difficulty integer default 0, sort_id integer default 99,
  user_name nvarchar(100) default '', admin_name nvarchar(100) default '', fuhe_id integer default 0, item_id integer default 0,
  add_time datetime, update_time datetime, category_title nvarchar(100) default '', class_list nvarchar(500) default '');
create table spt_learn_question_duoxuan (id integer primary key, category_id integer default 0, element_type nvarchar(50),
  content ntext, img_url nvarchar(255) default '', options_json ntext, standard_answer nvarchar(500), standard_score integer default 0,
  details ntext, answer nvarchar(500) default '', score integer default 0, is_correct integer default 0, is_show integer default 1,
  status integer default 0, number integer default 0, difficulty integer default 0, sort_id integer default 99,
  user_name nvarchar(100) default '', admin_name nvarchar(100) default '', fuhe_id integer default 0, item_id integer default 0,
  add_time datetime, update_time datetime, category_title nvarchar(100) default '', class_list nvarchar(500) default '');
create table spt_learn_question_panduan (id integer primary key, category_id integer default 0, element_type nvarchar(50),
  content ntext, img_url nvarchar(255) default '', options_json ntext, standard_answer nvarchar(500), standard_score integer default 0,
  details ntext, answer nvarchar(500) default '', score integer default 0, is_correct integer default 0, is_show integer default 1,
  status integer default 0, number integer default 0, difficulty integer default 0, sort_id integer default 99,
  user_name nvarchar(100) default '', admin_name nvarchar(100) default '', fuhe_id integer default 0, item_id integer default 0,
  add_time datetime, update_time datetime, category_title nvarchar(100) default '', class_list nvarchar(500) default '');
create table spt_learn_question_jiexi (id integer primary key, category_id integer default 0, content ntext, content_details ntext,
  element_type nvarchar(50), software nvarchar(50) default '', su_cai_a nvarchar(500) default '', su_cai_b nvarchar(500) default '',
  yang_zhang nvarchar(500) default '', json_score_point ntext, answer ntext, standard_score integer default 0, score integer default 0,
  is_show integer default 1, status integer default 0, difficulty integer default 0, sort_id integer default 99, click integer default 0,
  user_name nvarchar(100) default '', admin_name nvarchar(100) default '', add_time datetime, update_time datetime,
  category_title nvarchar(100) default '', class_list nvarchar(500) default '');
create table net_learn_question_jiexi_attach (id integer primary key autoincrement, parent_id integer default 0,
  file_name nvarchar(100), file_path nvarchar(255), file_size integer default 0, file_ext nvarchar(20), down_num integer default 0, point integer default 0);
create table spt_learn_test (id integer primary key autoincrement, test_no nvarchar(50), major_id integer default 0,
  category_id integer default 0, category_title nvarchar(100) default '', class_list nvarchar(500) default '', title nvarchar(100),
  description nvarchar(500) default '', danxuan ntext default '', duoxuan ntext default '', panduan ntext default '', jiexi ntext default '',
  danxuan_json ntext default '', duoxuan_json ntext default '', panduan_json ntext default '', jiexi_json ntext default '',
  tiankong varchar default '', jieda varchar default '', tiankong_json nvarchar default '', jieda_json nvarchar default '',
  standard_score integer default 0, startTime datetime, endTime datetime, time_limit integer default 120, is_show integer default 1,
  is_repeat integer default 0, is_survey integer default 0, copies integer default 0, file_path nvarchar(255) default '',
  sort_id integer default 99, point integer default 0, grouplist nvarchar(500) default '', orglist nvarchar(500) default '',
  submitter integer default 0, user_id integer default 0, user_name nvarchar(100) default '', click integer default 0,
  add_time datetime, update_time datetime);
create table spt_learn_test_config (sptid integer primary key autoincrement, id integer default 0, plan_no nvarchar(50),
  user_id integer default 0, title nvarchar(100), config_json ntext, danxuan_count integer default 0, duoxuan_count integer default 0,
  panduan_count integer default 0, jiexi_count integer default 0, danxuan_score integer default 0, duoxuan_score integer default 0,
  panduan_score integer default 0, jiexi_score integer default 0, danxuan_done nvarchar default '', duoxuan_done nvarchar default '',
  panduan_done nvarchar default '', jiexi_done nvarchar default '', is_from integer default 0, is_sys integer default 0,
  is_default integer default 0, major_id integer default 0, time_limit integer default 120, update_time datetime,
  add_time datetime default (datetime('now','localtime')));
create trigger spt_learn_test_config_id after insert on spt_learn_test_config when new.id=0
  begin update spt_learn_test_config set id=new.sptid where sptid=new.sptid; end;
create table spt_learn_test_result (id integer primary key autoincrement, result_no nvarchar(50) default '', task_id integer default 0,
  test_id integer default 0, test_no nvarchar(50) default '', test_title nvarchar(100) default '', content ntext default '',
  result_danxuan ntext default '', result_duoxuan ntext default '', result_panduan ntext default '', result_tiankong ntext default '',
  result_jieda ntext default '', result_jiexi ntext default '', score_danxuan integer default 0, score_duoxuan integer default 0,
  score_panduan integer default 0, score_tiankong integer default 0, score_jieda integer default 0, score_jiexi integer default 0,
  score_total real default 0, status integer default 0, user_id integer default 0, time_limit integer default 120,
  task_no nvarchar(50) default '', task_title nvarchar(100) default '', add_time datetime, update_time datetime);
create table spt_users (id integer primary key autoincrement, user_name nvarchar(100), org nvarchar(100));
