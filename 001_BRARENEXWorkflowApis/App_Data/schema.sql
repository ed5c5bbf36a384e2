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
