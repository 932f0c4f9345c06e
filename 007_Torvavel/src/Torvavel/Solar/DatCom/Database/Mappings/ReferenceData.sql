-- Reference rows the program's jobs need, loaded by `./solaraccess setup` after NHibernate has
-- created the tables from the mappings beside this file. Explicit IDs, INSERT IGNORE: running it
-- again keeps the rows (and any edits) already there.
SET NAMES utf8mb4;

-- Languages: the IDs frmDownload picks by UI culture (1031 -> 1, 1033 -> 2, 1036 -> 3, 1040 -> 4,
-- 3082 -> 5, 1029 -> 6, 1042 -> 7); Localisation is the culture name the messages (010) use.
INSERT IGNORE INTO LANGUAGE (ID, NAME, LOCALISATION) VALUES
	(1, 'Deutsch', 'de-DE'),
	(2, 'English', 'en-US'),
	(3, 'Français', 'fr-FR'),
	(4, 'Italiano', 'it-IT'),
	(5, 'Español', 'es-ES'),
	(6, 'Čeština', 'cs-CZ'),
	(7, '한국어', 'ko-KR');

-- Currencies: 1 is the demo plant's (frmMain); 1, 2, 8, 3, 9 are the Access import's euro,
-- dollar, franken, pound and won (008).
INSERT IGNORE INTO CURRENCY (ID, NAME, CODE) VALUES
	(1, 'Euro', 'EUR'),
	(2, 'Dollar', 'USD'),
	(3, 'Pound', 'GBP'),
	(8, 'Franken', 'CHF'),
	(9, 'Won', 'KRW');

-- Countries: 162 is the demo plant's (frmMain), 46 the Access import's (008).
INSERT IGNORE INTO COUNTRY (ID, NAME, ISO_CODE, IS_ACTIVE, RES_ID) VALUES
	(46, 'Deutschland', 'DE', 1, NULL),
	(162, 'Österreich', 'AT', 1, NULL),
	(41, 'Tschechien', 'CZ', 1, NULL),
	(73, 'Frankreich', 'FR', 1, NULL),
	(105, 'Italien', 'IT', 1, NULL),
	(116, 'Korea, Republik', 'KR', 1, NULL),
	(194, 'Schweiz', 'CH', 1, NULL),
	(206, 'Spanien', 'ES', 1, NULL),
	(230, 'Vereinigtes Königreich', 'GB', 1, NULL),
	(231, 'Vereinigte Staaten', 'US', 1, NULL);

-- States of Austria
INSERT IGNORE INTO STATES (ID, NAME, CODE, FK_COUNTRY_ID) VALUES
	(1, 'Burgenland', 'B', 162),
	(2, 'Kärnten', 'K', 162),
	(3, 'Niederösterreich', 'NÖ', 162),
	(4, 'Oberösterreich', 'OÖ', 162),
	(5, 'Salzburg', 'S', 162),
	(6, 'Steiermark', 'ST', 162),
	(7, 'Tirol', 'T', 162),
	(8, 'Vorarlberg', 'V', 162),
	(9, 'Wien', 'W', 162);

-- Time zones (offset from UTC in minutes): 16 is the demo plant's (frmMain).
INSERT IGNORE INTO TIMEZONE (ID, NAME, TZ_OFFSET, IS_SERVER_TIME) VALUES
	(1, '(GMT-12:00) Eniwetok, Kwajalein', -720, 0),
	(2, '(GMT-11:00) Midway, Samoa', -660, 0),
	(3, '(GMT-10:00) Hawaii', -600, 0),
	(4, '(GMT-09:00) Alaska', -540, 0),
	(5, '(GMT-08:00) Pacific Time (US & Canada)', -480, 0),
	(6, '(GMT-07:00) Mountain Time (US & Canada)', -420, 0),
	(7, '(GMT-06:00) Central Time (US & Canada), Mexico City', -360, 0),
	(8, '(GMT-05:00) Eastern Time (US & Canada), Bogota, Lima', -300, 0),
	(9, '(GMT-04:00) Atlantic Time (Canada), Caracas, La Paz', -240, 0),
	(10, '(GMT-03:30) Newfoundland', -210, 0),
	(11, '(GMT-03:00) Brasilia, Buenos Aires', -180, 0),
	(12, '(GMT-02:00) Mid-Atlantic', -120, 0),
	(13, '(GMT-01:00) Azores, Cape Verde Islands', -60, 0),
	(14, '(GMT) Coordinated Universal Time', 0, 0),
	(15, '(GMT) Dublin, Edinburgh, Lisbon, London', 0, 0),
	(16, '(GMT+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna', 60, 1),
	(17, '(GMT+02:00) Athens, Bucharest, Cairo, Helsinki, Istanbul', 120, 0),
	(18, '(GMT+03:00) Baghdad, Moscow, Nairobi', 180, 0),
	(19, '(GMT+03:30) Tehran', 210, 0),
	(20, '(GMT+04:00) Abu Dhabi, Baku, Muscat', 240, 0),
	(21, '(GMT+04:30) Kabul', 270, 0),
	(22, '(GMT+05:00) Islamabad, Karachi, Tashkent', 300, 0),
	(23, '(GMT+05:30) Chennai, Kolkata, Mumbai, New Delhi', 330, 0),
	(24, '(GMT+06:00) Almaty, Dhaka', 360, 0),
	(25, '(GMT+07:00) Bangkok, Hanoi, Jakarta', 420, 0),
	(26, '(GMT+08:00) Beijing, Hong Kong, Perth, Singapore', 480, 0),
	(27, '(GMT+09:00) Osaka, Seoul, Tokyo', 540, 0),
	(28, '(GMT+09:30) Adelaide, Darwin', 570, 0),
	(29, '(GMT+10:00) Brisbane, Canberra, Melbourne, Sydney', 600, 0),
	(30, '(GMT+11:00) Magadan, Solomon Islands', 660, 0),
	(31, '(GMT+12:00) Auckland, Fiji, Wellington', 720, 0),
	(32, '(GMT+13:00) Nuku''alofa', 780, 0);

-- Module types
INSERT IGNORE INTO MODULETYPE (ID, NAME, DESCRIPTION) VALUES
	(1, 'Monokristallin', 'Monocrystalline silicon'),
	(2, 'Polykristallin', 'Polycrystalline silicon'),
	(3, 'Amorph', 'Amorphous silicon (thin film)');
