-- The rows a first start needs: user ADMIN with every right on UID02212J, its signed-in session
-- SAMPLE, two networks, the parent page's choice of network N01, and a few services.
INSERT INTO ZZUSER VALUES ('ADMIN', '', '', '', '', '', '', 50);
INSERT INTO ZZDOCSAUTH VALUES
  ('UID02212J', 'ADMIN', 'ACCESS'), ('UID02212J', 'ADMIN', 'ADDNEW'), ('UID02212J', 'ADMIN', 'UPDATE'),
  ('UID02212J', 'ADMIN', 'DELETE'), ('UID02212J', 'ADMIN', 'SECURITY_CODE');
INSERT INTO ZZLIVE VALUES ('SAMPLE', 'ADMIN', 'EN');
INSERT INTO PNNCDTM (PN_NET_CODE, PN_NET_NAME01) VALUES ('N01', 'Head office network'), ('N02', 'Branch network');
INSERT INTO ZZPANEL VALUES ('SAMPLE', 'UID02212A', 'XPN_NET_CODE', 'N01');
INSERT INTO PNCZTBM (PN_WCZ_CODE, PN_NET_CODE, PN_WCZ_CONTEXT, PN_DATA_CODE, PN_NET_CONTEXT, PN_START_DATE, PN_WCZ_STATUS, ZADD_DATE, ZADD_USER) VALUES
  ('S001', 'N01', 'Mail', 'D01', 'Head office', '2026-01-01', 'OPEN', '2026-01-01 09:00:00', 'ADMIN'),
  ('S002', 'N01', 'File sharing', 'D02', 'Head office', '2026-02-01', 'OPEN', '2026-01-01 09:00:00', 'ADMIN'),
  ('S003', 'N01', 'Printing', 'D03', 'Head office', '2026-03-01', 'CLOSED', '2026-01-01 09:00:00', 'ADMIN'),
  ('S101', 'N02', 'Mail', 'D01', 'Branch', '2026-01-15', 'OPEN', '2026-01-01 09:00:00', 'ADMIN');
