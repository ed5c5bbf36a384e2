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

-- Office 365 (issue 10): Office 365 organisations with their users, subscriptions and add-ons, the offers owners carry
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

alter table servers
    add column if not exists server_role_id integer not null default 0,
    add column if not exists organization_id integer,
    add column is_black_listed boolean not null default false;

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
