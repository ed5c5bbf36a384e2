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

-- Office 365 (issue 10): the roles' Office 365 permissions (customers may only look), the provisioning servers, the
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
    select organization_id, 'contoso-0001', 'O365_BUSINESS_PREMIUM', 'Office 365 Business Premium', 10, 12.50, 1, now(), now() + interval '1 year', 1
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
