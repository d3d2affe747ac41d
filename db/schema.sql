-- The application's own tables, only the columns the code reads or writes, in SQL that
-- Oracle and PostgreSQL both take. weeklypara is created by frmUploadFiles itself.
create table stnmast (stn_code varchar(1) primary key, stn_name varchar(50), memberid varchar(10));

create table holdingpara (
  stn_code varchar(1) primary key, stn_name varchar(50), member_id varchar(10), login_id varchar(16),
  password varchar(50), memberpan varchar(11), login varchar(100), holdingupload varchar(100),
  nilupload varchar(100), logout varchar(100), version varchar(5), batchsize numeric(12,0),
  encryptkey varchar(350));

create table sebi_benholding_API (
  recid numeric(12,0), exch varchar(1), rectype varchar(1), holddate date,
  dpcode varchar(16), dpaccountno varchar(16), actype varchar(10), shortcode varchar(20),
  clientcd varchar(20), clientname varchar(100), itaxno varchar(10), isincode varchar(12),
  sectype varchar(10), scripcd varchar(20), pledgeqty numeric(18,3), freeqty numeric(18,3),
  totalqty numeric(18,3), action varchar(1), status varchar(50), status_code varchar(200),
  hdrcode varchar(50), hdrstatus varchar(100), ackid varchar(50));

create table client_invoice (
  clientcode varchar(20), clientstatecode varchar(2), branchstatecode varchar(2), segment varchar(10),
  webtel_invno varchar(20), wdate date, trxtype varchar(10), gstregno varchar(15),
  cgst_per numeric(6,2), sgst_per numeric(6,2), ugst_per numeric(6,2), igst_per numeric(6,2),
  taxable_value numeric(18,2), item_gst numeric(18,2), igst_amt numeric(18,2),
  cgst_amt numeric(18,2), sgst_amt numeric(18,2), ugst_amt numeric(18,2));

create table cdclient_invoice (
  clientcode varchar(20), clientstatecode varchar(2), branchstatecode varchar(2), segment varchar(10),
  webtel_invno varchar(20), wdate date, trxtype varchar(10), gstregno varchar(15),
  cgst_per numeric(6,2), sgst_per numeric(6,2), ugst_per numeric(6,2), igst_per numeric(6,2),
  taxable_value numeric(18,2), item_gst numeric(18,2), igst_amt numeric(18,2),
  cgst_amt numeric(18,2), sgst_amt numeric(18,2), ugst_amt numeric(18,2));

create table gstnmaster (apptype varchar(10), gststatecode varchar(2), gststatename varchar(50), gstnregno varchar(15));

create table partymst (par_code varchar(20) primary key, par_name varchar(100), gstregno varchar(15));
