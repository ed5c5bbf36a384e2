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
