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

-- Servers, customer settings, the MAC-address pool and the domain registrar modules.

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

-- Websites: web servers with their IP pools, services and prices, websites and their transactions, parked domains,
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

-- Skype users and queues, Rbx, automated services: SIP domains, server resources (pools) with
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
-- Exchange: organisation states, the organisations' Exchange server roles and their stored servers,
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

-- Office 365: Office 365 organisations with their users, subscriptions and add-ons, the offers owners carry
-- and their renewal plans, queued provisioning jobs, the settings of server roles, the roles' permissions and
-- the owners' notification settings.

alter table organizations
    add column owner_id integer,
    add column system_name text unique,
    add column domain_name text unique,
    add column is_office365 boolean not null default false,
    add column tenant_id text,
    add column default_target_address text,
    add column subscription_type integer not null default 1,
    add column currency_code text not null default 'USD';

alter table servers add column is_black_listed boolean not null default false;

create table server_role_settings (
    server_role_id integer not null,
    setting_name text not null,
    setting_value text,
    primary key (server_role_id, setting_name)
);

create table role_mappings (
    role_id integer not null references roles (role_id) on delete cascade,
    module_name text not null,
    feature_name text not null,
    permission_name text not null,
    primary key (role_id, module_name, feature_name, permission_name)
);

create table o365_users (
    o365_user_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    display_name text,
    first_name text,
    last_name text,
    primary_email_address text not null,
    password text,
    status text not null default 'Pending',
    is_admin boolean not null default false,
    assigned_license text[],
    licensing_plans text[],
    picture text,
    created_by integer,
    created_date timestamptz not null default now()
);

create table o365_activesync_policies (
    policy_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    policy_name text not null,
    is_default boolean not null default false
);

create table o365_public_folder_mailboxes (
    organization_id integer not null references organizations (organization_id) on delete cascade,
    mailbox_name text not null,
    primary key (organization_id, mailbox_name)
);

create table o365_sharepoint_web_templates (
    template_name text not null,
    title text not null,
    lcid integer not null default 1033,
    organization_id integer references organizations (organization_id) on delete cascade
);

create table o365_cloud_agreements (
    organization_id integer primary key references organizations (organization_id) on delete cascade,
    first_name text,
    last_name text,
    email text,
    phone_number text,
    date_agreed timestamptz,
    template_id text,
    created_by integer
);

create table o365_subscriptions (
    o365_subscription_id serial primary key,
    organization_id integer not null references organizations (organization_id) on delete cascade,
    subscription_type integer not null default 1,
    subscription_id text,
    offer_id text,
    offer_name text,
    quantity integer not null default 1,
    unit_price numeric not null default 0,
    activation_status integer not null default 0,
    status_reason_id integer,
    is_included boolean not null default true,
    start_date timestamptz,
    end_date timestamptz,
    license_mails text,
    subscription_offer_build_no text,
    created_by integer,
    created_date timestamptz not null default now()
);

create table o365_addons (
    addon_id serial primary key,
    addon_name text not null,
    offer_id text,
    unit_price numeric not null default 0
);

create table o365_subscription_addons (
    subscription_addon_id serial primary key,
    o365_subscription_id integer not null references o365_subscriptions (o365_subscription_id) on delete cascade,
    addon_id integer not null references o365_addons (addon_id),
    quantity integer not null default 1,
    created_by integer,
    created_date timestamptz not null default now(),
    unique (o365_subscription_id, addon_id)
);

create table o365_subscription_addon_licenses (
    license_id serial primary key,
    subscription_addon_id integer not null references o365_subscription_addons (subscription_addon_id) on delete cascade,
    quantity integer not null,
    created_date timestamptz not null default now()
);

create table o365_offers (
    owner_id integer not null,
    offer_id text not null,
    offer_name text,
    region text,
    snap_in_time timestamptz,
    primary key (owner_id, offer_id)
);

create table o365_offer_orders (
    owner_id integer not null,
    offer_id text not null,
    payment_frequency_type_id integer not null,
    quantity integer not null,
    cost numeric not null default 0,
    cost_text text,
    primary key (owner_id, offer_id, payment_frequency_type_id, quantity),
    foreign key (owner_id, offer_id) references o365_offers (owner_id, offer_id) on delete cascade
);

create table renewal_plans (
    renewal_plan_id serial primary key,
    license_type text not null,
    owner_id integer not null default 0,
    offer_id text not null,
    payment_frequency_type_id integer not null,
    quantity_lower_bound integer,
    quantity_upper_bound integer,
    renew_price numeric not null,
    version integer not null default 1
);

create table background_jobs (
    job_id serial primary key,
    owner_id integer not null,
    api_user_id integer not null,
    created_by integer not null,
    job_type text not null,
    provisioning_server integer not null,
    provisioning_server_type integer not null,
    execution_order integer not null,
    customer_detail_id integer not null,
    description text,
    depends_on_job_id integer not null default 0,
    is_enabled boolean not null default true,
    component_id integer not null,
    config text not null,
    status text not null default 'Queued',
    created_date timestamptz not null default now()
);

create table configuration_items (
    configuration_item_id serial primary key,
    section_id integer not null,
    group_id integer not null,
    item_name text not null,
    description text,
    item_value text,
    is_enabled boolean not null default true,
    is_required boolean not null default false,
    display_order integer not null default 0
);

create table configuration_item_values (
    owner_id integer not null,
    configuration_item_id integer not null references configuration_items (configuration_item_id) on delete cascade,
    item_value text,
    is_enabled boolean not null,
    is_required boolean not null,
    display_order integer not null,
    primary key (owner_id, configuration_item_id)
);

-- Billing, reports and the marketplace: the users' domains and languages, the owners' billing
-- switches, the billing permissions of sub-administrators, currencies, tax rules, billing cycles, pricing periods,
-- invoices, usage samples, quotas, the dynamic reports with their columns and saved filters, the saved billing-report
-- filters, custom Exchange reports, the applications' databases, and marketplace sign-ups with their jobs.

alter table users
    add column domain_name text unique,
    add column preferred_language text not null default 'en';

alter table user_billing_settings
    add column billing_enabled boolean not null default false,
    add column tax_enabled boolean not null default false,
    add column gateways_enabled boolean not null default false;

alter table servers
    add column application_path text,
    add column script_url text;

-- The account a user acts for in billing: a user of an administrator's role that has an owner (a sub-administrator)
-- acts for that owner; any other user for itself.
create function billing_owner(p_user_id integer) returns integer language sql stable as $$
    select case when r.flag = 'admin' and u.owner_id is not null then u.owner_id else u.user_id end
    from users u join roles r on r.role_id = u.role_id where u.user_id = p_user_id
$$;

create table user_permissions (
    user_id integer not null references users (user_id) on delete cascade,
    owner_id integer not null references users (user_id) on delete cascade,
    permission_name text not null,
    primary key (user_id, owner_id, permission_name)
);

create table currencies (
    currency_id serial primary key,
    owner_id integer not null references users (user_id) on delete cascade,
    code text not null,
    name text not null,
    symbol text,
    exchange_rate numeric not null default 1,
    is_active boolean not null default true
);

create table tax_rules (
    tax_rule_id serial primary key,
    owner_id integer not null references users (user_id) on delete cascade,
    tax_rule_name text not null,
    rate numeric not null default 0,
    country text
);

create table recurring_durations (
    recurring_duration_id serial primary key,
    owner_id integer not null references users (user_id) on delete cascade,
    recurring_type text not null,
    display_name text not null,
    months integer not null default 1
);

create table item_recurring_durations (
    source_item_id integer not null,
    source_item_type text not null,
    recurring_duration_id integer not null references recurring_durations (recurring_duration_id) on delete cascade,
    price numeric not null,
    primary key (source_item_id, source_item_type, recurring_duration_id)
);

create table invoices (
    invoice_id serial primary key,
    owner_id integer not null references users (user_id) on delete cascade,
    user_id integer not null references users (user_id) on delete cascade,
    source_item_id integer,
    source_item_type text,
    invoice_date date not null default current_date,
    due_date date not null default current_date + 30,
    amount numeric not null,
    tax_amount numeric not null default 0,
    status text not null default 'unpaid',
    paid_date date
);

create table disk_usages (
    user_id integer not null references users (user_id) on delete cascade,
    server_id integer references servers (server_id) on delete cascade,
    website_name text not null,
    usage_date date not null,
    usage_mb numeric not null
);

create table bandwidth_usages (like disk_usages including all);

create table user_quotas (
    user_id integer not null references users (user_id) on delete cascade,
    resource_name text not null,
    allocated integer not null,
    used integer not null default 0,
    primary key (user_id, resource_name)
);

create table resource_usages (
    user_id integer not null references users (user_id) on delete cascade,
    resource_name text not null,
    usage_date date not null,
    used integer not null
);

-- A report runs its SQL (with the caller as @UserId) and keeps the rows whose key_column is among the ids asked for.
create table dynamic_reports (
    report_id serial primary key,
    report_name text not null unique,
    display_name text not null,
    description text,
    category text not null default 'standard',
    source_sql text not null,
    key_column text not null
);

create table dynamic_report_columns (
    report_id integer not null references dynamic_reports (report_id) on delete cascade,
    column_name text not null,
    display_name text not null,
    data_type text not null default 'text',
    sort_order integer not null,
    primary key (report_id, column_name)
);

create table dynamic_report_filters (
    id serial primary key,
    report_id integer not null references dynamic_reports (report_id) on delete cascade,
    user_id integer not null references users (user_id) on delete cascade,
    display_name text not null,
    column_name text not null,
    operation text not null,
    value text
);

create table billing_filter_reports (
    id serial primary key,
    billing_report_group_id integer not null references dynamic_reports (report_id) on delete cascade,
    user_id integer not null references users (user_id) on delete cascade,
    name text not null,
    start_date date,
    end_date date,
    user_types text,
    search_text text
);

create table exchange_custom_reports (
    report_id serial primary key,
    user_id integer not null references users (user_id) on delete cascade,
    report_name text not null,
    report_command text not null,
    report_category_type text,
    report_for text,
    report_type text,
    created_date timestamptz not null default now()
);

create table database_hosts (
    database_host_id serial primary key,
    server_ip text not null,
    port integer not null default 3306,
    admin_user_name text not null,
    admin_password text not null,
    is_active boolean not null default true
);

create table databases (
    database_id serial primary key,
    website_id integer not null,
    database_host_id integer not null references database_hosts (database_host_id),
    name text not null,
    is_additional boolean not null default false,
    is_active boolean not null default true
);

create table auto_signups (
    auto_signup_id serial primary key,
    owner_id integer not null references users (user_id) on delete cascade,
    company_name text not null,
    domain_name text not null,
    domain_id integer,
    account_number text,
    website_type integer not null,
    server_id integer not null,
    server_name text,
    server_ip text,
    application_path text,
    script_url text,
    available_token text,
    admin_user_name text,
    customer_id integer not null default 0,
    customer_email text,
    scripts text,
    website_id integer not null default 0,
    database_id integer references databases (database_id),
    is_deleted boolean not null default false,
    created_date timestamptz not null default now()
);

create table auto_install_jobs (
    auto_install_job_id serial primary key,
    auto_signup_id integer not null references auto_signups (auto_signup_id) on delete cascade,
    server_id integer not null,
    website_type integer not null,
    script_type integer not null,
    status integer not null default 0,
    customer_domain_name text,
    base_path text,
    application_path text,
    created_date timestamptz not null default now()
);

-- Office 365 resource mailboxes: the mailboxes are rows of exchange_recipients (room and equipment mailboxes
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
