-- The panel's database (PostgreSQL). Each area adds its tables here.

create table roles (
    role_id integer primary key,
    role_name text not null,
    flag text not null default ''
);

create table users (
    user_id serial primary key,
    user_name text not null unique,
    email text,
    password_hash text not null,
    first_name text,
    last_name text,
    role_id integer not null references roles (role_id),
    org_id integer not null default 0,
    status_id integer not null default 1,
    is_defaulter boolean not null default false,
    two_factor_enabled boolean not null default false,
    created_date timestamptz not null default now()
);

create table tokens (
    token text primary key,
    user_id integer not null references users (user_id) on delete cascade,
    created_date timestamptz not null default now(),
    expiry_date timestamptz not null,
    is_revoked boolean not null default false,
    otp text,
    otp_expiry_date timestamptz,
    otp_verified boolean not null default false
);

create table platforms (
    platform_id integer primary key,
    platform_name text not null,
    is_active boolean not null default true
);

create table audit_logs (
    audit_log_id serial primary key,
    entity text not null,
    action text not null,
    record_id text not null default '',
    record_name text not null default '',
    api_user_id integer not null default 0,
    status_code integer not null,
    created_date timestamptz not null default now()
);

-- Servers, customer settings, the MAC-address pool and the domain registrar modules (issue 4: jobs 9-11).

create table servers (
    server_id serial primary key,
    server_name text not null unique,
    platform_id integer not null references platforms (platform_id),
    user_id integer
);

create table customer_dedicated_server_settings (
    user_id integer primary key,
    reference integer not null default 0,
    server_id integer not null default 0
);

create table customer_load_balancer_settings (
    user_id integer primary key
);

create table mac_addresses (
    mac_address_id serial primary key,
    mac_address text not null unique
);

create table domain_registrants (
    domain_registrant_id serial primary key,
    registrant_name text not null unique,
    user_id integer not null,
    is_enabled boolean not null default true
);

create table domain_registrant_configurations (
    domain_registrant_id integer not null references domain_registrants (domain_registrant_id) on delete cascade,
    variable_name text not null,
    variable_value text,
    primary key (domain_registrant_id, variable_name)
);

create table domain_registrant_privacies (
    registrant_privacy_id serial primary key,
    domain_registrant_id integer not null references domain_registrants (domain_registrant_id) on delete cascade,
    privacy_name text not null,
    is_selected boolean not null default false
);

-- Panel users: profiles, organisations, tiers, billing profiles and configs, password reset, devices.

create table time_zones (
    time_zone_id integer primary key,
    time_zone_name text not null,
    time_zone_value text not null
);

create table load_balancers (
    load_balancer_id integer primary key,
    default_organization_id integer not null
);

create table tiers (
    tier_id integer primary key,
    tier_name text not null,
    is_default boolean not null default false
);

alter table users
    add column phone text,
    add column city text,
    add column notes text,
    add column is_test_account boolean not null default false,
    add column is_demo boolean not null default false,
    add column currency_id integer,
    add column time_zone_id integer references time_zones (time_zone_id),
    add column data_center_id integer,
    add column is_go_portal_user boolean not null default false,
    add column is_microsoft_user boolean not null default false,
    add column microsoft_tenent_id text,
    add column source text,
    add column external_user_id text,
    add column dedicated_site boolean not null default false,
    add column authy_id text,
    add column is_finance_admin boolean not null default false,
    add column feature_is_active boolean not null default false,
    add column partner_id integer,
    add column subscriber_per_id integer,
    add column plan_price_level_no integer not null default 0,
    add column sudoer_whitelist boolean not null default true,
    add column owner_id integer references users (user_id) on delete set null,
    add column load_balancer_id integer references load_balancers (load_balancer_id),
    add column tier_id integer references tiers (tier_id),
    add column modified_by integer,
    add column modified_date timestamptz;

-- True when the API user may manage the user: the user itself, its owner, or an administrator (a role flagged 'admin').
create function can_manage_user(p_user_id integer, p_api_user_id integer) returns boolean language sql stable as $$
    select exists (select 1 from users where user_id = p_user_id and (user_id = p_api_user_id or owner_id = p_api_user_id))
        or exists (select 1 from users u join roles r on r.role_id = u.role_id where u.user_id = p_api_user_id and r.flag = 'admin')
$$;

create table user_roles (
    user_id integer not null references users (user_id) on delete cascade,
    role_id integer not null references roles (role_id),
    primary key (user_id, role_id)
);

create table organizations (
    organization_id serial primary key,
    organization_name text not null,
    white_label text,
    lead_user_id integer references users (user_id) on delete set null,
    created_by integer not null,
    created_date timestamptz not null default now()
);

create table organization_users (
    organization_id integer not null references organizations (organization_id) on delete cascade,
    user_id integer not null references users (user_id) on delete cascade,
    comment text,
    created_by integer not null,
    created_date timestamptz not null default now(),
    primary key (organization_id, user_id)
);

create table user_onboarding (
    user_id integer primary key references users (user_id) on delete cascade,
    selected_user_type text not null,
    acting_user_id integer not null,
    api_user_id integer not null,
    created_date timestamptz not null default now()
);

create table billing_profiles (
    billing_profile_id serial primary key,
    user_id integer not null references users (user_id) on delete cascade,
    name text,
    address_line1 text,
    address_line2 text,
    zip text,
    city text,
    country text,
    billing_type_id integer not null default 0,
    plan_price numeric not null default 0,
    no_of_servers integer not null default 0,
    no_of_databases integer not null default 0,
    ip_address text,
    domain text,
    is_addon boolean not null default false,
    price_level integer not null default 0,
    tier_id integer references tiers (tier_id),
    is_active boolean not null default true,
    is_default boolean not null default false,
    created_by integer not null,
    created_date timestamptz not null default now(),
    modified_by integer not null,
    modified_date timestamptz not null default now()
);

create table billing_profile_counts (
    user_id integer not null references users (user_id) on delete cascade,
    resource_type text not null,
    price_level integer not null,
    profile_count integer not null,
    modified_by integer not null,
    modified_date timestamptz not null default now(),
    primary key (user_id, resource_type, price_level)
);

create table billing_configs (
    billing_config_id serial primary key,
    user_id integer not null references users (user_id) on delete cascade,
    billing_product_usage_type integer not null,
    credit_remaining numeric not null default 0
);

create table user_billing_settings (
    user_id integer primary key references users (user_id) on delete cascade,
    expiration_setting integer,
    purchase_limit_setting numeric,
    billing_cycle_paused boolean not null default false,
    modified_by integer,
    modified_date timestamptz
);

create table confirmation_hashes (
    uuid text primary key,
    user_id integer not null unique references users (user_id) on delete cascade,
    created_date timestamptz not null default now(),
    attempts_count integer not null default 0,
    unknown_attempts_count integer not null default 0
);

create table user_devices (
    id serial primary key,
    user_id integer not null references users (user_id) on delete cascade,
    device_id text not null,
    is_2fa_on boolean not null default false,
    created_date timestamptz not null default now(),
    unique (user_id, device_id)
);

-- Websites (issue 8): web servers with their IP pools, services and prices, websites and their transactions, parked domains,
-- shared SSL, hosting packages, allowances, delivery methods and the mails sent about websites.

alter table servers
    add column ip_address text,
    add column management_port integer not null default 8172,
    add column management_user_name text,
    add column management_password text,
    add column management_password_hash_type text,
    add column provisioning_platform_type_id integer,
    add column provisioning_software_id integer not null default 0,
    add column service_id integer,
    add column server_role_id integer not null default 0,
    add column balance_id integer not null default 0,
    add column is_module_based boolean not null default false,
    add column name_server1 text,
    add column name_server2 text;

alter table users add column media_in_group integer;

create table server_ip_addresses (
    server_id integer not null references servers (server_id) on delete cascade,
    ip_offset integer not null,
    ip_address text not null,
    website_id integer,
    primary key (server_id, ip_offset)
);

create table services (
    service_id integer primary key,
    service_name text not null,
    provisioning_platform_type_id integer not null
);

create table prices (
    price_id uuid primary key,
    service_id integer not null references services (service_id),
    fee numeric not null,
    payment_period_id integer not null default 1
);

create table websites (
    website_id serial primary key,
    website_name text not null,
    primary_url text not null,
    owner_id integer not null default 0,
    organization_id integer not null default 0,
    provider_id integer,
    server_id integer not null references servers (server_id),
    service_id integer references services (service_id),
    price_id uuid references prices (price_id),
    fee numeric not null default 0,
    payment_period_id integer not null default 0,
    provisioning_platform_type_id integer not null,
    provisioning_software_id integer not null default 0,
    sys_user_name text not null,
    vdir text,
    status smallint not null default 1,
    end_user_email text,
    notes text,
    site_starts_at timestamptz,
    is_url_host_header boolean not null default false,
    is_application_based boolean not null default false,
    is_shared_hosting boolean not null default false,
    is_name_based boolean not null default false,
    is_module_based boolean not null default false,
    bandwidth_limit integer,
    diskspace_limit integer,
    file_count_limit integer,
    max_db_connections integer,
    max_ftp_connections integer,
    max_sub_domains integer,
    is_deleted boolean not null default false,
    created_date timestamptz not null default now()
);

create unique index websites_name_key on websites (lower(website_name)) where not is_deleted;

create table website_transactions (
    website_transaction_id serial primary key,
    transaction_code text,
    website_id integer not null references websites (website_id),
    txn_process_type integer not null,
    status_id integer not null,
    is_done boolean not null default false,
    comment text,
    summary text,
    message text,
    image_path text,
    transaction_status_code text,
    cmd_owner_id integer,
    by_user_id integer,
    created_date timestamptz not null default now()
);

create table parked_domains (
    parked_domain_id serial primary key,
    parked_domain_name text not null unique,
    website_id integer not null references websites (website_id),
    owner_id integer not null default 0
);

create table shared_ssls (
    shared_ssl_id serial primary key,
    ip_address text not null,
    ip_v6 text,
    user_id integer,
    created_date timestamptz not null default now()
);

create table website_allowances (
    user_id integer not null references users (user_id) on delete cascade,
    provisioning_platform_type_id integer not null,
    max_websites integer not null,
    primary key (user_id, provisioning_platform_type_id)
);

create table service_packages (
    package_id integer primary key,
    package_name text not null,
    provisioning_platform_type_id integer not null
);

create table service_package_bill_types (
    package_id integer not null references service_packages (package_id),
    bill_type_id integer not null,
    name text not null,
    metrics_options text,
    mutable boolean not null default false,
    primary key (package_id, bill_type_id)
);

create table product_bill_types (
    provisioning_platform_type_id integer not null,
    bill_type_id integer not null,
    primary key (provisioning_platform_type_id, bill_type_id)
);

create table package_allocation_settings (
    server_id integer not null references servers (server_id),
    provisioning_platform_type_id integer not null,
    mail_server_type_id integer not null default 0,
    plesk_pack integer,
    lx_package_id integer,
    primary key (server_id, provisioning_platform_type_id)
);

create table website_packages (
    website_name text not null,
    package_id integer not null references service_packages (package_id),
    server_id integer not null,
    bill_type_id integer not null,
    fee numeric not null default 0,
    include_billing boolean not null default false
);

create table organization_resources (
    resource_id integer primary key,
    provision_on_admin boolean,
    delete_on_admin boolean,
    update_on_admin boolean
);

create table c_resources (
    c_resource_id serial primary key,
    resource_id integer not null unique,
    resource_name text not null
);

create table domain_infos (
    domain_info_id serial primary key,
    domain_name text not null,
    owner_billing_cycle integer,
    owner_company text,
    owner_email text,
    owner_phone text,
    created_on_utc timestamptz not null,
    by_user_id integer
);

create table delivery_methods (
    item_id serial primary key,
    owner_id integer not null,
    is_default boolean not null default false,
    smtp_username text not null,
    smtp_password text not null,
    smtp_host text not null,
    smtp_port integer,
    mail_type text
);

create table email_queue (
    email_queue_id serial primary key,
    url text,
    mail_from text,
    mail_to text,
    cc text,
    subject text,
    status text not null,
    reason text,
    body text,
    created_date timestamptz not null
);

-- Skype users and queues, Rbx, automated services (issue 12): SIP domains, server resources (pools) with
-- their servers' roles, the users' organisation server roles, Skype users, their delegates and team members,
-- line URIs, location policies, response-group queues; servers' Exchange role flags and Rbx state, Rbx
-- settings and log.

alter table servers
    add column organization_id integer,
    add column server_flags integer not null default 0,
    add column prior_server_name text,
    add column actual_server_name text,
    add column port integer,
    add column previous_rbx_execution_date timestamptz,
    add column server_config_state text;

create table skype_sip_domains (
    sip_domain_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    sip_domain_name text not null
);

create table server_resources (
    server_resource_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    primary_fqdn text not null,
    server_id integer not null references servers (server_id) on delete cascade,
    role_name text not null
);

create table user_organization_server_roles (
    user_id integer not null references users (user_id) on delete cascade,
    skype_server_organisation_id integer not null references organizations (organization_id) on delete cascade,
    lync_user_role_id integer not null,
    ip_address text not null,
    credential text not null,
    connector_token text,
    primary key (user_id, skype_server_organisation_id)
);

create table skype_users (
    id serial primary key,
    organization_id integer not null,
    sip_domain integer,
    puid integer,
    username text not null,
    display_name text,
    dial_plan text,
    voice_policy text,
    pin_policy text,
    client_policy text,
    conference_policy text,
    archiving_policy text,
    external_access_policy text,
    location_policy text,
    hosted_voice_mail text,
    client_version_policy text,
    mobility_policy text,
    presence_policy text,
    line_uri text,
    line_server_uri text,
    registrar_pool text,
    home_server text,
    pool_fqdn text,
    aaa_account text,
    enable_voice_mail boolean,
    ts_collab_pack boolean,
    ei_power_shell_version text,
    user_enabled boolean,
    status text not null default 'Staged',
    error_code text,
    enterprise_voice_enabled boolean,
    pstn_trunk text,
    recording_bot text,
    um_disabled boolean,
    enabled_for_e964 boolean,
    forwarding_destination text,
    forwarding_number text,
    forwarding_type text,
    pin_policy_status text,
    directory_server text,
    password_changed_date timestamptz,
    created_date timestamptz not null default now()
);

create table skype_user_members (
    skype_user_id integer not null references skype_users (id) on delete cascade,
    member_user_id integer not null references skype_users (id) on delete cascade,
    member_type text not null,
    primary key (skype_user_id, member_user_id, member_type)
);

create table line_uris (
    line_uri text primary key,
    organization_id integer,
    is_assigned boolean not null default false
);

create table skype_location_policies (
    location_policy_name text primary key
);

create table skype_queues (
    skype_queue_id serial primary key,
    organization_id integer not null,
    owner_id integer not null references users (user_id) on delete cascade,
    response_queue_name text not null unique,
    description text,
    parts text not null default '[]'
);

create table rbx_settings (
    server_id integer primary key references servers (server_id) on delete cascade,
    backup_path text,
    log_path text,
    restore_path text,
    log_ext text,
    use_same_as_backup_path boolean not null default false,
    modified_by integer,
    modified_date timestamptz not null default now()
);

create table rbx_logs (
    rbx_log_id serial primary key,
    server_id integer not null references servers (server_id) on delete cascade,
    rule_id integer not null,
    message text not null,
    created_by integer not null,
    created_date timestamptz not null default now()
);
-- Exchange (issue 9): organisation states, the organisations' Exchange server roles and their stored servers,
-- Exchange licences, recipients (resource mailboxes, dynamic distribution lists), Exchange mail domains with the
-- credentials of the administrator provisioned for them, and key/value customer settings.

alter table organizations add column state_id integer not null default 1;

-- True when the user may act on the organisation: its creator, a member, one who may manage its lead user, or an administrator.
create function can_access_organization(p_organization_id integer, p_user_id integer) returns boolean language sql stable as $$
    select exists (select 1 from organizations o where o.organization_id = p_organization_id
        and (o.created_by = p_user_id or coalesce(can_manage_user(o.lead_user_id, p_user_id), false)
             or exists (select 1 from organization_users m where m.organization_id = o.organization_id and m.user_id = p_user_id)))
$$;

create table exchange_server_roles (
    server_role_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    server_name text not null,
    user_name text not null,
    password text not null,
    prior_server_name text,
    mailbox_database text,
    exchange_site_code integer not null default 0,
    is_default boolean not null default false
);

alter table servers
    add column exchange_server_role_id integer references exchange_server_roles (server_role_id) on delete cascade,
    add column public_ip text,
    add column server_type_id integer not null default 1,
    add column server_status_id integer not null default 1,
    add column is_published boolean not null default true,
    add column is_modified boolean not null default false;

create table exchange_licenses (
    organization_id integer primary key references organizations (organization_id) on delete cascade,
    edition_name text,
    mailbox_limit integer,
    expiry_date timestamptz not null
);

create table exchange_recipients (
    recipient_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    recipient_type text not null,
    sam_account_name text not null,
    display_name text,
    email_address text,
    exg_server_id integer references exchange_server_roles (server_role_id) on delete set null,
    is_disabled boolean not null default false,
    created_date timestamptz not null default now(),
    unique (organization_id, sam_account_name)
);

create table exchange_mail_domains (
    exchange_mail_domain_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    mail_domain text not null unique,
    is_active boolean not null default true,
    created_by integer not null,
    modified_by integer,
    created_date timestamptz not null default now()
);

create table provisioned_applications (
    application_id serial primary key,
    application_type_id integer not null,
    reference_id integer not null,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    application_node text,
    first_name text,
    last_name text,
    location_code text,
    user_principal_name text,
    password text,
    site_status text,
    is_active boolean not null default true,
    product_cost numeric,
    unique (application_type_id, reference_id)
);

create table customer_settings (
    owner_id integer not null,
    setting_key text not null,
    value text,
    primary key (owner_id, setting_key)
);

-- Office 365 resource mailboxes (issue 10): the mailboxes are rows of exchange_recipients (room and equipment mailboxes
-- without an Exchange server) in the organisation's Exchange Online; their addresses under codes, and the organisations'
-- organisational units that a mailbox can be moved to.
create table o365_mailbox_email_addresses (
    email_address_code serial primary key,
    recipient_id integer not null references exchange_recipients (recipient_id) on delete cascade,
    email_address text not null,
    is_primary boolean not null default false
);

create table organizational_units (
    organizational_unit_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    ou_path text not null
);
