-- Campus server (SQL Server) tables of the server-family data classes, table prefix spt_.
-- Question, test and major ids come from the question bank (kept on insert); the others are IDENTITY.

create table spt_learn_category (
    id int not null primary key,
    channel_id int not null default 0,
    title nvarchar(100),
    call_index nvarchar(50),
    parent_id int not null default 0,
    class_list nvarchar(500),
    class_layer int not null default 1
);

create table spt_learn_question_danxuan (
    id int not null primary key,
    category_id int not null default 0,
    element_type nvarchar(50),
    content ntext,
    img_url nvarchar(255),
    options_json nvarchar(max),
    standard_answer nvarchar(500),
    standard_score int not null default 0,
    details ntext,
    answer nvarchar(500),
    score int not null default 0,
    is_correct tinyint not null default 0,
    is_show int not null default 0,
    status tinyint not null default 0,
    number int not null default 0,
    difficulty tinyint not null default 0,
    sort_id int not null default 99,
    user_name nvarchar(100),
    admin_name nvarchar(100),
    fuhe_id int not null default 0,
    item_id int not null default 0,
    add_time datetime not null default getdate(),
    update_time datetime,
    category_title nvarchar(100),
    class_list nvarchar(500)
);

create table spt_learn_question_duoxuan (
    id int not null primary key,
    category_id int not null default 0,
    element_type nvarchar(50),
    content ntext,
    img_url nvarchar(255),
    options_json nvarchar(max),
    standard_answer nvarchar(500),
    standard_score int not null default 0,
    details ntext,
    answer nvarchar(500),
    score int not null default 0,
    is_correct tinyint not null default 0,
    is_show int not null default 0,
    status tinyint not null default 0,
    number int not null default 0,
    difficulty tinyint not null default 0,
    sort_id int not null default 99,
    user_name nvarchar(100),
    admin_name nvarchar(100),
    fuhe_id int not null default 0,
    item_id int not null default 0,
    add_time datetime not null default getdate(),
    update_time datetime,
    category_title nvarchar(100),
    class_list nvarchar(500)
);

create table spt_learn_question_panduan (
    id int not null primary key,
    category_id int not null default 0,
    element_type nvarchar(50),
    content ntext,
    img_url nvarchar(255),
    options_json nvarchar(max),
    standard_answer nvarchar(500),
    standard_score int not null default 0,
    details ntext,
    answer nvarchar(500),
    score int not null default 0,
    is_correct tinyint not null default 0,
    is_show int not null default 0,
    status tinyint not null default 0,
    number int not null default 0,
    difficulty tinyint not null default 0,
    sort_id int not null default 99,
    user_name nvarchar(100),
    admin_name nvarchar(100),
    fuhe_id int not null default 0,
    item_id int not null default 0,
    add_time datetime not null default getdate(),
    update_time datetime,
    category_title nvarchar(100),
    class_list nvarchar(500)
);

create table spt_learn_question_danxuan_option (
    option_id int identity(1,1) primary key,
    question_id int not null,
    title nvarchar(100),
    sort_id int not null default 99,
    is_correct tinyint not null default 0,
    is_del tinyint not null default 0
);

create table spt_learn_question_duoxuan_option (
    option_id int identity(1,1) primary key,
    question_id int not null,
    title nvarchar(100),
    sort_id int not null default 99,
    is_correct tinyint not null default 0,
    is_del tinyint not null default 0
);

create table spt_learn_question_jiexi (
    id int not null primary key,
    category_id int not null default 0,
    content ntext,
    content_details ntext,
    element_type nvarchar(50),
    software nvarchar(100),
    su_cai_a nvarchar(500),
    su_cai_b nvarchar(500),
    yang_zhang nvarchar(500),
    json_score_point nvarchar(max),
    answer nvarchar(max),
    standard_score int not null default 0,
    score int not null default 0,
    is_show int not null default 0,
    status tinyint not null default 0,
    difficulty tinyint not null default 0,
    sort_id int not null default 99,
    user_name nvarchar(100),
    admin_name nvarchar(100),
    click int not null default 0,
    add_time datetime not null default getdate(),
    update_time datetime,
    category_title nvarchar(100),
    class_list nvarchar(500)
);

create table spt_learn_test_config (
    sptid int identity(1,1) primary key,
    id int not null default 0,
    plan_no nvarchar(50),
    user_id int not null default 0,
    title nvarchar(100),
    config_json nvarchar(max),
    danxuan_count int not null default 0,
    duoxuan_count int not null default 0,
    panduan_count int not null default 0,
    jiexi_count int not null default 0,
    danxuan_score int not null default 0,
    duoxuan_score int not null default 0,
    panduan_score int not null default 0,
    jiexi_score int not null default 0,
    danxuan_done nvarchar(max),
    duoxuan_done nvarchar(max),
    panduan_done nvarchar(max),
    jiexi_done nvarchar(max),
    is_from int not null default 0,
    is_sys int not null default 0,
    time_limit int not null default 120,
    is_default int not null default 0,
    major_id int not null default 0,
    click int not null default 0,
    add_time datetime not null default getdate(),
    update_time datetime
);

create table spt_learn_test (
    id int identity(1,1) primary key,
    test_no nvarchar(50),
    major_id int not null default 0,
    category_id int not null default 0,
    category_title nvarchar(100),
    class_list nvarchar(500),
    title nvarchar(255),
    description nvarchar(max),
    danxuan nvarchar(max),
    duoxuan nvarchar(max),
    panduan nvarchar(max),
    jiexi nvarchar(max),
    danxuan_json nvarchar(max),
    duoxuan_json nvarchar(max),
    panduan_json nvarchar(max),
    jiexi_json nvarchar(max),
    standard_score int not null default 0,
    startTime datetime,
    endTime datetime,
    time_limit int not null default 120,
    is_show int not null default 0,
    is_repeat int not null default 0,
    is_survey int not null default 0,
    copies int not null default 1,
    file_path nvarchar(255),
    sort_id int not null default 99,
    point int not null default 0,
    grouplist nvarchar(500),
    orglist nvarchar(500),
    submitter int not null default 0,
    user_id int not null default 0,
    user_name nvarchar(100),
    add_time datetime not null default getdate(),
    update_time datetime not null default getdate()
);

create table spt_learn_test_result (
    id int identity(1,1) primary key,
    result_no nvarchar(100),
    task_id int not null default 0,
    task_no nvarchar(50),
    task_title nvarchar(255),
    test_id int not null default 0,
    test_no nvarchar(50),
    test_title nvarchar(255),
    content nvarchar(max),
    result_danxuan nvarchar(max),
    result_duoxuan nvarchar(max),
    result_panduan nvarchar(max),
    result_tiankong nvarchar(max),
    result_jieda nvarchar(max),
    result_jiexi nvarchar(max),
    score_danxuan int not null default 0,
    score_duoxuan int not null default 0,
    score_panduan int not null default 0,
    score_tiankong int not null default 0,
    score_jieda int not null default 0,
    score_jiexi int not null default 0,
    score_total real not null default 0,
    status int not null default 0,
    user_id int not null default 0,
    time_limit int not null default 0,
    add_time datetime not null default getdate(),
    update_time datetime not null default getdate()
);

create table spt_learn_major (
    id int not null primary key,
    category_id int not null default 0,
    title nvarchar(100),
    sub_title nvarchar(255),
    call_index nvarchar(50),
    package_list nvarchar(500),
    is_default int not null default 0
);

create table spt_learn_task (
    id int identity(1,1) primary key,
    task_no nvarchar(50),
    major_id int not null default 0,
    category_id int not null default 0,
    category_title nvarchar(100),
    class_list nvarchar(500),
    title nvarchar(255),
    no_list nvarchar(max),
    end_time datetime,
    allow_view_answer int not null default 0,
    allow_class_list nvarchar(max),
    user_id int not null default 0,
    is_show int not null default 0,
    sort_id int not null default 99,
    add_time datetime not null default getdate(),
    update_time datetime not null default getdate()
);

create table spt_learn_class (
    id int identity(1,1) primary key,
    channel_id int not null default 0,
    title nvarchar(100),
    call_index nvarchar(50),
    parent_id int not null default 0,
    class_list nvarchar(500),
    class_layer int not null default 1
);

create table spt_learn_cache (
    id int identity(1,1) primary key,
    item nvarchar(50) not null,
    content nvarchar(max)
);

create table spt_learn_users (
    id int identity(1,1) primary key,
    identity_id int not null default 0,
    major_id int not null default 0,
    class_id int not null default 0,
    candidate_no nvarchar(50),
    name nvarchar(50),
    sex nvarchar(10),
    email nvarchar(100),
    salt nvarchar(20),
    password nvarchar(100),
    user_id int not null default 0,
    default_major_id int not null default 0,
    reg_ip nvarchar(50),
    add_time datetime not null default getdate(),
    update_time datetime
);
