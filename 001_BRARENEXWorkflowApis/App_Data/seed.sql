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

-- Websites: the shared-hosting service and its price, the hosted-web-core server of this machine with its pool of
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
-- Skype users and queues, Rbx: a Skype organisation with its SIP domain, front-end pool, line URIs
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
-- Exchange: the organisation Contoso (its lead user, hybrid-managed, signs in as contoso / Contoso@123) with an Exchange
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

-- Office 365: the roles' Office 365 permissions (customers may only look), the provisioning servers, the
-- settings of the Azure (20) and partner (21) server roles, an organisation of the administrator with its administrator,
-- policy, public-folder mailbox and a subscription, the add-on catalogue, the offers the administrator carries and a
-- renewal plan for every order of the partner's offers, the SharePoint web templates and the notification settings (section 37).
insert into role_mappings (role_id, module_name, feature_name, permission_name)
    select r.role_id, 'Office365', p.feature_name, p.permission_name
    from roles r cross join (values ('Customer', 'Add'), ('Customer', 'Delete'), ('Transfer', 'Update'), ('SkypeManagement', 'View'),
        ('SkypeManagement', 'Edit'), ('User', 'View'), ('User', 'Edit'), ('ManageSubscriptions', 'View'), ('ManageSubscriptions', 'Add'),
        ('ManageSubscriptions', 'Edit'), ('ManageSubscriptions', 'Upgrade'), ('AddOns', 'View'), ('SettingsNotification', 'ManageDeleteSettings'))
        as p (feature_name, permission_name)
    where r.role_id in (1, 2, 3) or (r.role_id = 4 and p.permission_name = 'View');

insert into servers (server_name, platform_id, user_id, server_role_id) values
    ('o365-exchange-01.localhost', 1, 1, 11),
    ('o365-sharepoint-01.localhost', 1, 1, 12);

insert into server_role_settings (server_role_id, setting_name, setting_value) values
    (20, 'ClientId', 'panel-azure-app'),
    (20, 'ClientSecret', 'Azure@Secret1'),
    (20, 'SubscriptionId', 'a1b2c3d4-0000-4000-8000-000000000001'),
    (21, 'AppId', 'panel-partner-app'),
    (21, 'AppSecret', 'Partner@Secret1');

insert into organizations (organization_name, created_by, owner_id, system_name, domain_name, is_office365, tenant_id, default_target_address)
    values ('Contoso Ltd', 1, 1, 'contoso', 'contoso.onmicrosoft.com', true, '0b8f4c2e-0000-4000-8000-000000000001', 'admin@contoso.onmicrosoft.com');

insert into o365_users (organization_id, display_name, primary_email_address, status, is_admin, created_by)
    select organization_id, 'Administrator', 'admin@contoso.onmicrosoft.com', 'Active', true, 1 from organizations where system_name = 'contoso';

insert into o365_activesync_policies (organization_id, policy_name, is_default)
    select organization_id, 'Default', true from organizations where system_name = 'contoso';

insert into o365_public_folder_mailboxes (organization_id, mailbox_name)
    select organization_id, 'PublicFolders01' from organizations where system_name = 'contoso';

insert into o365_subscriptions (organization_id, subscription_id, offer_id, offer_name, quantity, unit_price, activation_status, start_date, end_date, created_by)
    select organization_id, '1', 'O365_BUSINESS_PREMIUM', 'Office 365 Business Premium', 10, 12.50, 1, now(), now() + interval '1 year', 1
    from organizations where system_name = 'contoso';

insert into o365_addons (addon_name, offer_id, unit_price) values
    ('Exchange Online Archiving', 'EXCHANGE_ARCHIVE_ADDON', 3.00),
    ('Extra file storage (1 GB)', null, 0.20);

insert into o365_offers (owner_id, offer_id, offer_name, region, snap_in_time) values
    (1, 'O365_BUSINESS_ESSENTIALS', 'Office 365 Business Essentials', 'Global', now()),
    (1, 'O365_BUSINESS_PREMIUM', 'Office 365 Business Premium', 'Global', now());

insert into o365_offer_orders (owner_id, offer_id, payment_frequency_type_id, quantity, cost) values
    (1, 'O365_BUSINESS_ESSENTIALS', 1, 1, 6.00),
    (1, 'O365_BUSINESS_ESSENTIALS', 2, 1, 60.00),
    (1, 'O365_BUSINESS_PREMIUM', 1, 1, 12.50),
    (1, 'O365_BUSINESS_PREMIUM', 2, 1, 150.00);

insert into renewal_plans (license_type, owner_id, offer_id, payment_frequency_type_id, quantity_lower_bound, quantity_upper_bound, renew_price) values
    ('Office365', 0, 'O365_BUSINESS_ESSENTIALS', 1, null, null, 6.00),
    ('Office365', 0, 'O365_BUSINESS_ESSENTIALS', 2, null, null, 60.00),
    ('Office365', 0, 'O365_BUSINESS_PREMIUM', 1, null, null, 12.50),
    ('Office365', 0, 'O365_BUSINESS_PREMIUM', 2, null, null, 150.00),
    ('Office365', 0, 'ENTERPRISEPACK', 1, null, null, 20.00),
    ('Office365', 0, 'ENTERPRISEPACK', 2, null, null, 240.00),
    ('Office365', 0, 'EXCHANGE_ARCHIVE_ADDON', 1, null, null, 3.00),
    ('Office365', 1, 'O365_BUSINESS_PREMIUM', 1, 1, 300, 11.90);

insert into o365_sharepoint_web_templates (template_name, title) values
    ('STS#0', 'Team Site'),
    ('BLOG#0', 'Blog'),
    ('BDR#0', 'Document Center');

insert into configuration_items (section_id, group_id, item_name, description, item_value, display_order) values
    (37, 13, 'SubscriptionExpiryDays', 'Days before a subscription ends that its owner is told', '7', 1),
    (37, 13, 'LicenseLimitMail', 'Tell the owner when an organisation uses all its licences', 'true', 2),
    (37, 13, 'NewUserMail', 'Tell the organisation''s administrator of each new user', 'false', 3);

-- Billing, reports and the marketplace: the administrator's domain, billing switches, currencies (billing in
-- US dollars), a tax rule and billing cycles; the folder of web-01's sites for marketplace applications; the reports.
update users set domain_name = 'panel.localhost' where user_name = 'admin';

insert into user_billing_settings (user_id, billing_enabled) select user_id, true from users where user_name = 'admin'
    on conflict (user_id) do update set billing_enabled = true;

insert into currencies (owner_id, code, name, symbol, exchange_rate)
    select u.user_id, c.code, c.name, c.symbol, c.rate from users u
    cross join (values ('USD', 'US dollar', '$', 1), ('EUR', 'Euro', '€', 0.92), ('INR', 'Indian rupee', '₹', 83.1)) as c (code, name, symbol, rate)
    where u.user_name = 'admin';

update users set currency_id = (select min(currency_id) from currencies) where user_name = 'admin';

insert into tax_rules (owner_id, tax_rule_name, rate, country) select user_id, 'VAT', 20, 'GB' from users where user_name = 'admin';

insert into recurring_durations (owner_id, recurring_type, display_name, months)
    select u.user_id, 'hosting', d.name, d.months from users u
    cross join (values ('Monthly', 1), ('Quarterly', 3), ('Yearly', 12)) as d (name, months) where u.user_name = 'admin';

update servers set application_path = '/inetpub/sites' where server_name = 'web-01';

insert into dynamic_reports (report_name, display_name, description, category, source_sql, key_column) values
    ('users', 'Users', 'The users the caller manages.', 'standard',
     'select u.user_id, u.user_name, u.email, r.role_name, u.created_date from users u join roles r on r.role_id = u.role_id where can_manage_user(u.user_id, @UserId)', 'user_id'),
    ('websites', 'Websites', 'The websites of the users the caller manages.', 'standard',
     'select w.website_id, w.website_name, w.primary_url, u.user_name as owner_name, w.created_date from websites w join users u on u.user_id = w.owner_id where not w.is_deleted and can_manage_user(w.owner_id, @UserId)', 'website_id'),
    ('invoices', 'Invoices', 'The invoices the caller''s account sent.', 'billing',
     'select i.invoice_id, u.user_name, i.invoice_date, i.due_date, i.amount, i.tax_amount, i.status from invoices i join users u on u.user_id = i.user_id where i.owner_id = billing_owner(@UserId)', 'invoice_id'),
    ('white-label-users', 'White-label users', 'The users of white-labelled organisations.', 'white_label',
     'select u.user_id, u.user_name, o.white_label from users u join organizations o on o.organization_id = u.org_id where o.white_label is not null and can_manage_user(u.user_id, @UserId)', 'user_id'),
    ('quota-usage', 'Quota usage', 'The resources allocated to and used by the users.', 'custom',
     'select q.user_id, u.user_name, q.resource_name, q.allocated, q.used from user_quotas q join users u on u.user_id = q.user_id where can_manage_user(q.user_id, @UserId)', 'user_id'),
    ('marketplace-applications', 'Marketplace applications', 'The applications installed from the marketplace.', 'automation',
     'select s.auto_signup_id, s.domain_name, s.company_name, s.server_name, s.created_date from auto_signups s where not s.is_deleted and can_manage_user(s.owner_id, @UserId)', 'auto_signup_id');

insert into dynamic_report_columns (report_id, column_name, display_name, data_type, sort_order)
    select r.report_id, c.column_name, c.display_name, c.data_type, c.sort_order from dynamic_reports r join (values
        ('users', 'user_id', 'Id', 'number', 1), ('users', 'user_name', 'User name', 'text', 2), ('users', 'email', 'E-mail', 'text', 3),
        ('users', 'role_name', 'Role', 'text', 4), ('users', 'created_date', 'Created', 'date', 5),
        ('websites', 'website_id', 'Id', 'number', 1), ('websites', 'website_name', 'Website', 'text', 2), ('websites', 'primary_url', 'Domain', 'text', 3),
        ('websites', 'owner_name', 'Owner', 'text', 4), ('websites', 'created_date', 'Created', 'date', 5),
        ('invoices', 'invoice_id', 'Invoice', 'number', 1), ('invoices', 'user_name', 'Customer', 'text', 2), ('invoices', 'invoice_date', 'Date', 'date', 3),
        ('invoices', 'due_date', 'Due', 'date', 4), ('invoices', 'amount', 'Amount', 'number', 5), ('invoices', 'tax_amount', 'Tax', 'number', 6),
        ('invoices', 'status', 'Status', 'text', 7),
        ('white-label-users', 'user_id', 'Id', 'number', 1), ('white-label-users', 'user_name', 'User name', 'text', 2),
        ('white-label-users', 'white_label', 'White label', 'text', 3),
        ('quota-usage', 'user_id', 'Id', 'number', 1), ('quota-usage', 'user_name', 'User name', 'text', 2), ('quota-usage', 'resource_name', 'Resource', 'text', 3),
        ('quota-usage', 'allocated', 'Allocated', 'number', 4), ('quota-usage', 'used', 'Used', 'number', 5),
        ('marketplace-applications', 'auto_signup_id', 'Id', 'number', 1), ('marketplace-applications', 'domain_name', 'Site', 'text', 2),
        ('marketplace-applications', 'company_name', 'Customer', 'text', 3), ('marketplace-applications', 'server_name', 'Server', 'text', 4),
        ('marketplace-applications', 'created_date', 'Installed', 'date', 5)
    ) as c (report_name, column_name, display_name, data_type, sort_order) on c.report_name = r.report_name;

-- Office 365 resource mailboxes: the Office 365 organisation Fabrikam (1101), whose Exchange Online accepts
-- fabrikam.onmicrosoft.com (App_Data/exchange-standin.json), with an organisational unit for its resources.
insert into organizations (organization_id, organization_name, created_by) values (1101, 'Fabrikam', 1);
select setval(pg_get_serial_sequence('organizations', 'organization_id'), (select max(organization_id) from organizations));
insert into organizational_units (organization_id, ou_path) values (1101, 'OU=Resources,OU=Fabrikam,DC=fabrikam,DC=onmicrosoft,DC=com');
