-- The rows the panel starts with. The first administrator signs in as admin / Admin@123.

insert into roles (role_id, role_name, flag) values
    (1, 'Administrator', 'admin'),
    (2, 'AccountManager', 'admin'),
    (3, 'Reseller', 'client'),
    (4, 'Customer', 'client'),
    (5, 'Collaborator', 'client');

insert into users (user_name, email, password_hash, first_name, last_name, role_id) values
    ('admin', 'admin@localhost', 'e86f78a8a3caf0b60d8e74e5942aa6d86dc150cd3c03338aef25b7d2d7e3acc7', 'Panel', 'Administrator', 1);

insert into platforms (platform_id, platform_name) values
    (1, 'Windows'),
    (2, 'Linux');

-- Dedicated servers not yet given to a customer.
insert into servers (server_name, platform_id) values
    ('win-dedicated-01', 1),
    ('win-dedicated-02', 1),
    ('linux-dedicated-01', 2);

-- The domain registrar modules (owned by the administrator) with their WHOIS privacy options.
insert into domain_registrants (registrant_name, user_id) values
    ('Gandi', 1),
    ('ZARegistry', 1);

insert into domain_registrant_privacies (domain_registrant_id, privacy_name, is_selected)
    select r.domain_registrant_id, p.privacy_name, p.is_selected
    from domain_registrants r cross join (values ('None', true), ('WHOIS privacy', false)) as p (privacy_name, is_selected)
    order by r.domain_registrant_id, p.privacy_name;

-- Panel users: the client roles the user actions name, time zones, a load balancer, tiers.
insert into roles (role_id, role_name, flag) values
    (6, 'FreeMarkOne', 'client'),
    (7, 'ClientFeaturesManagement', 'client'),
    (8, 'ClientFinance', 'client');

insert into time_zones (time_zone_id, time_zone_name, time_zone_value) values
    (1, 'UTC', '+00:00'),
    (2, 'India Standard Time', '+05:30');

insert into load_balancers (load_balancer_id, default_organization_id) values (1, 1);

insert into tiers (tier_id, tier_name, is_default) values
    (1, 'Standard', true),
    (2, 'Premium', false);

update users set load_balancer_id = 1, time_zone_id = 1;
insert into user_roles (user_id, role_id) select user_id, role_id from users;

-- Websites (issue 8): the shared-hosting service and its price, the hosted-web-core server of this machine with its pool of
-- site addresses, a hosting package, what the administrator provisions, and the composite resource of the price lists.
insert into services (service_id, service_name, provisioning_platform_type_id) values (1, 'Shared web hosting', 1);

insert into prices (price_id, service_id, fee, payment_period_id) values ('5b6a0c1e-8f0e-4a52-9a43-3f1d1b6c2a01', 1, 9.99, 1);

insert into servers (server_name, platform_id, ip_address, management_user_name, management_password, provisioning_platform_type_id, service_id,
    server_role_id, balance_id, name_server1, name_server2)
    values ('web-01', 1, 'localhost', 'administrator', 'Web@Admin1', 1, 1, 1, 1, 'ns1.localhost', 'ns2.localhost');

insert into server_ip_addresses (server_id, ip_offset, ip_address)
    select s.server_id, o, '10.10.0.' || (10 + o) from servers s cross join generate_series(1, 100) as o where s.server_name = 'web-01';

insert into service_packages (package_id, package_name, provisioning_platform_type_id) values (1, 'Shared hosting basic', 1);

insert into service_package_bill_types (package_id, bill_type_id, name, metrics_options, mutable) values
    (1, 1, 'Disk space', 'MB', true),
    (1, 2, 'Traffic', 'GB', true);

insert into product_bill_types (provisioning_platform_type_id, bill_type_id) values (1, 1);

insert into package_allocation_settings (server_id, provisioning_platform_type_id)
    select server_id, 1 from servers where server_name = 'web-01';

insert into organization_resources (resource_id, provision_on_admin, delete_on_admin, update_on_admin) values (1, false, false, false);

insert into c_resources (resource_id, resource_name) values (5, 'Offerings plans');
-- Skype users and queues, Rbx (issue 12): a Skype organisation with its SIP domain, front-end pool, line URIs
-- and the administrator's role on its server (address and credential of the server, LyncServers in
-- Web.config); Exchange servers with their role flags (ServerRole: 1 Bridgehead, 2 ClientAccess,
-- 8 Mailbox, 16 Ex2010, 32 Ex2013).
insert into organizations (organization_name, created_by) values ('Skype organisation', 1);

insert into servers (server_name, platform_id, user_id, organization_id, ip_address)
    select 'skype-fe-01', 1, 1, organization_id, '127.0.0.1' from organizations where organization_name = 'Skype organisation';

insert into skype_sip_domains (organization_id, sip_domain_name)
    select organization_id, 'skype.test' from organizations where organization_name = 'Skype organisation';

insert into server_resources (organization_id, primary_fqdn, server_id, role_name)
    select s.organization_id, 'pool01.skype.test', s.server_id, r.role_name
    from servers s cross join (values ('FRONTEND'), ('VMS')) as r (role_name) where s.server_name = 'skype-fe-01';

insert into user_organization_server_roles (user_id, skype_server_organisation_id, lync_user_role_id, ip_address, credential, connector_token)
    select 1, organization_id, 1, '127.0.0.1', 'lyncadmin:Lync#2024', 'skype-connector-01' from organizations where organization_name = 'Skype organisation';

insert into line_uris (line_uri, organization_id)
    select u.line_uri, o.organization_id from organizations o cross join (values ('tel:+15550100'), ('tel:+15550101'), ('tel:+15550102')) as u (line_uri)
    where o.organization_name = 'Skype organisation';

insert into skype_location_policies (location_policy_name) values ('Global');

insert into servers (server_name, platform_id, user_id, server_flags, ip_address, prior_server_name, actual_server_name) values
    ('ex2013-01', 1, 1, 42, '127.0.0.1', 'EX2013-OLD', 'EX2013-01'),
    ('ex2010-01', 1, 1, 24, '127.0.0.1', 'EX2010-01', 'EX2010-01'),
    ('edge-01', 1, 1, 1, '127.0.0.1', 'EDGE-01', 'EDGE-01');
-- Exchange (issue 9): the organisation Contoso (its lead user, hybrid-managed, signs in as contoso / Contoso@123) with an Exchange
-- server role on the stand-in's servers (App_Data/exchange-standin.json), an Exchange licence and the accepted domain
-- contoso.local with its administrator; the role of hybrid-managed users. Passwords are stored encrypted under the
-- PasswordSharedKey of Web.config.
insert into roles (role_id, role_name, flag) values (90, 'ExchangeHybridManaged', 'client');

insert into organizations (organization_id, organization_name, created_by) values (1001, 'Contoso', 1);
select setval(pg_get_serial_sequence('organizations', 'organization_id'), (select max(organization_id) from organizations));

insert into users (user_name, email, password_hash, first_name, last_name, role_id, org_id, owner_id, load_balancer_id, time_zone_id) values
    ('contoso', 'admin@contoso.local', '8daccb61cc86ff93d99e3397c2dc58f0b1a5a22316f68cb0cb250084d88aada4', 'Contoso', 'Lead', 4, 1001, 1, 1, 1);
insert into user_roles (user_id, role_id) select user_id, r from users, (values (4), (90)) as x (r) where user_name = 'contoso';
insert into organization_users (organization_id, user_id, created_by) select 1001, user_id, 1 from users where user_name = 'contoso';
update organizations set lead_user_id = (select user_id from users where user_name = 'contoso') where organization_id = 1001;

insert into exchange_server_roles (organization_id, server_name, user_name, password, prior_server_name, mailbox_database, exchange_site_code, is_default) values
    (1001, 'exmbx01.exchange.local', 'EXCHANGE\Administrator', 'WU49YJBXDCE+OZ6NReU1fxdl47UbBa132kHso06qVdA=', 'EXMBX01', 'MDB01', 1, true);

-- The role's servers (ServerRole flags: 8 Mailbox, 2 ClientAccess), given to the organisation's lead user.
insert into servers (server_name, actual_server_name, platform_id, user_id, server_flags, exchange_server_role_id, prior_server_name, ip_address, public_ip)
    select s.server_name, s.server_name, 1, o.lead_user_id, s.server_flags, r.server_role_id, s.prior_server_name, s.ip, s.public_ip
    from exchange_server_roles r join organizations o on o.organization_id = r.organization_id cross join (values
        ('exmbx01.exchange.local', 8, 'EXMBX01', '10.0.0.11', '192.0.2.11'),
        ('excas01.exchange.local', 2, 'EXCAS01', '10.0.0.12', '192.0.2.12'),
        ('dc01.exchange.local', 0, 'DC01', '10.0.0.10', null)) as s (server_name, server_flags, prior_server_name, ip, public_ip)
    where r.organization_id = 1001;

insert into exchange_licenses (organization_id, edition_name, mailbox_limit, expiry_date) values (1001, 'Enterprise', 50, now() + interval '1 year');

insert into exchange_mail_domains (organization_id, mail_domain, created_by) values (1001, 'contoso.local', 1);
insert into provisioned_applications (application_type_id, reference_id, organization_id, application_node, first_name, last_name, location_code, user_principal_name, password, site_status)
    select 1, exchange_mail_domain_id, 1001, mail_domain, 'Contoso', 'Administrator', 'EU', 'administrator@contoso.local', 'yCTGDZnbREdc606wIjQAVq0nZcDYM8PZX1Bhqp1vQus=', 'Active'
    from exchange_mail_domains where mail_domain = 'contoso.local';

-- Office 365 resource mailboxes (issue 10): the Office 365 organisation Fabrikam (1101), whose Exchange Online accepts
-- fabrikam.onmicrosoft.com (App_Data/exchange-standin.json), with an organisational unit for its resources.
insert into organizations (organization_id, organization_name, created_by) values (1101, 'Fabrikam', 1);
select setval(pg_get_serial_sequence('organizations', 'organization_id'), (select max(organization_id) from organizations));
insert into organizational_units (organization_id, ou_path) values (1101, 'OU=Resources,OU=Fabrikam,DC=fabrikam,DC=onmicrosoft,DC=com');
