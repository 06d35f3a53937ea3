-- Stand-in for Microsoft SQL Server, part of stubs/SqlServer: the iMIS tables and columns the
-- product names, created on a new database, with the rows an ordinary iMIS 20 install holds
-- (system parameters of a licensee and the duplicate-check defaults, the MANAGER user, member
-- types). As in iMIS, a column left out of an INSERT is blank or 0.

CREATE TABLE [dbo].[Name] (
    [ID] varchar(10) NULL DEFAULT '',
    [CO_ID] varchar(10) NULL DEFAULT '',
    [BT_ID] varchar(10) NULL DEFAULT '',
    [STATUS] varchar(5) NULL DEFAULT '',
    [LAST_UPDATED] datetime NULL,
    [FULL_NAME] varchar(255) NULL DEFAULT '',
    [TITLE] varchar(255) NULL DEFAULT '',
    [COMPANY] varchar(255) NULL DEFAULT '',
    [PREFIX] varchar(255) NULL DEFAULT '',
    [FIRST_NAME] varchar(255) NULL DEFAULT '',
    [MIDDLE_NAME] varchar(255) NULL DEFAULT '',
    [LAST_NAME] varchar(255) NULL DEFAULT '',
    [SUFFIX] varchar(255) NULL DEFAULT '',
    [DESIGNATION] varchar(255) NULL DEFAULT '',
    [INFORMAL] varchar(255) NULL DEFAULT '',
    [LAST_FIRST] varchar(255) NULL DEFAULT '',
    [COMPANY_SORT] varchar(255) NULL DEFAULT '',
    [BILL_ADDRESS_NUM] int NULL DEFAULT 0,
    [MAIL_ADDRESS_NUM] int NULL DEFAULT 0,
    [ADDRESS_NUM_1] int NULL DEFAULT 0,
    [MEMBER_TYPE] varchar(5) NULL DEFAULT '',
    [CO_MEMBER_TYPE] varchar(5) NULL DEFAULT '',
    [COMPANY_RECORD] bit NULL DEFAULT 0,
    [WORK_PHONE] varchar(255) NULL DEFAULT '',
    [FAX] varchar(255) NULL DEFAULT '',
    [TOLL_FREE] varchar(255) NULL DEFAULT '',
    [EMAIL] varchar(255) NULL DEFAULT '',
    [DATE_ADDED] datetime NULL,
    [PREVIOUS_MT] varchar(5) NULL DEFAULT '',
    [MT_CHANGE_DATE] datetime NULL,
    [PAID_THRU] datetime NULL,
    [JOIN_DATE] datetime NULL,
    [ZIP] varchar(255) NULL DEFAULT '',
    [FULL_ADDRESS] varchar(255) NULL DEFAULT '',
    [CITY] varchar(255) NULL DEFAULT '',
    [STATE_PROVINCE] varchar(255) NULL DEFAULT '',
    [COUNTRY] varchar(255) NULL DEFAULT '',
    [MAIL_CODE] varchar(255) NULL DEFAULT '',
    [CRRT] varchar(255) NULL DEFAULT '',
    [BAR_CODE] varchar(255) NULL DEFAULT '',
    [COUNTY] varchar(255) NULL DEFAULT '',
    [US_CONGRESS] varchar(255) NULL DEFAULT '',
    [STATE_SENATE] varchar(255) NULL DEFAULT '',
    [STATE_HOUSE] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Address] (
    [ADDRESS_NUM] int NULL DEFAULT 0,
    [ID] varchar(10) NULL DEFAULT '',
    [PREFERRED_MAIL] bit NULL DEFAULT 0,
    [COMPANY] varchar(255) NULL DEFAULT '',
    [ADDRESS_1] varchar(255) NULL DEFAULT '',
    [ADDRESS_2] varchar(255) NULL DEFAULT '',
    [ADDRESS_3] varchar(255) NULL DEFAULT '',
    [CITY] varchar(255) NULL DEFAULT '',
    [STATE_PROVINCE] varchar(255) NULL DEFAULT '',
    [ZIP] varchar(255) NULL DEFAULT '',
    [COUNTRY] varchar(255) NULL DEFAULT '',
    [CRRT] varchar(255) NULL DEFAULT '',
    [DPB] varchar(255) NULL DEFAULT '',
    [BAR_CODE] varchar(255) NULL DEFAULT '',
    [COUNTRY_CODE] varchar(255) NULL DEFAULT '',
    [ADDRESS_FORMAT] int NULL DEFAULT 0,
    [FULL_ADDRESS] varchar(255) NULL DEFAULT '',
    [COUNTY] varchar(255) NULL DEFAULT '',
    [US_CONGRESS] varchar(255) NULL DEFAULT '',
    [STATE_SENATE] varchar(255) NULL DEFAULT '',
    [STATE_HOUSE] varchar(255) NULL DEFAULT '',
    [MAIL_CODE] varchar(255) NULL DEFAULT '',
    [PHONE] varchar(255) NULL DEFAULT '',
    [FAX] varchar(255) NULL DEFAULT '',
    [TOLL_FREE] varchar(255) NULL DEFAULT '',
    [COMPANY_SORT] varchar(255) NULL DEFAULT '',
    [EMAIL] varchar(255) NULL DEFAULT '',
    [LAST_UPDATED] datetime NULL,
    [LAST_VERIFIED] datetime NULL,
    [BAD_ADDRESS] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Log] (
    [DATE_TIME] datetime NULL,
    [LOG_TYPE] varchar(10) NULL DEFAULT '',
    [SUB_TYPE] varchar(10) NULL DEFAULT '',
    [USER_ID] varchar(60) NULL DEFAULT '',
    [ID] varchar(10) NULL DEFAULT '',
    [LOG_TEXT] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[System_Params] (
    [ParameterName] varchar(50) NULL DEFAULT '',
    [ShortValue] varchar(255) NULL DEFAULT '',
    [LongValue] text NULL
)
CREATE TABLE [dbo].[Users] (
    [UserId] varchar(60) NULL DEFAULT '',
    [LevelMembership] int NULL DEFAULT 0
)
CREATE TABLE [dbo].[Member_Types] (
    [MEMBER_TYPE] varchar(5) NULL DEFAULT '',
    [COMPANY_RECORD] bit NULL DEFAULT 0,
    [DESCRIPTION] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Security] (
    [ID] varchar(10) NULL DEFAULT '',
    [WEB_LOGIN] varchar(60) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Orders] (
    [ORDER_NUMBER] numeric(15,2) NULL DEFAULT 0,
    [ST_ID] varchar(10) NULL DEFAULT '',
    [BT_ID] varchar(10) NULL DEFAULT '',
    [CO_ID] varchar(10) NULL DEFAULT '',
    [ST_ADDRESS_NUM] int NULL DEFAULT 0,
    [STATUS] varchar(10) NULL DEFAULT '',
    [INVOICE_REFERENCE_NUM] int NULL DEFAULT 0,
    [CO_MEMBER_TYPE] varchar(5) NULL DEFAULT '',
    [FULL_NAME] varchar(255) NULL DEFAULT '',
    [TITLE] varchar(255) NULL DEFAULT '',
    [COMPANY] varchar(255) NULL DEFAULT '',
    [FULL_ADDRESS] varchar(255) NULL DEFAULT '',
    [PREFIX] varchar(255) NULL DEFAULT '',
    [FIRST_NAME] varchar(255) NULL DEFAULT '',
    [MIDDLE_NAME] varchar(255) NULL DEFAULT '',
    [LAST_NAME] varchar(255) NULL DEFAULT '',
    [SUFFIX] varchar(255) NULL DEFAULT '',
    [DESIGNATION] varchar(255) NULL DEFAULT '',
    [INFORMAL] varchar(255) NULL DEFAULT '',
    [LAST_FIRST] varchar(30) NULL DEFAULT '',
    [COMPANY_SORT] varchar(255) NULL DEFAULT '',
    [ADDRESS_1] varchar(255) NULL DEFAULT '',
    [ADDRESS_2] varchar(255) NULL DEFAULT '',
    [ADDRESS_3] varchar(255) NULL DEFAULT '',
    [CITY] varchar(255) NULL DEFAULT '',
    [STATE_PROVINCE] varchar(255) NULL DEFAULT '',
    [ZIP] varchar(255) NULL DEFAULT '',
    [COUNTRY] varchar(255) NULL DEFAULT '',
    [DPB] varchar(255) NULL DEFAULT '',
    [BAR_CODE] varchar(255) NULL DEFAULT '',
    [PHONE] varchar(255) NULL DEFAULT '',
    [FAX] varchar(255) NULL DEFAULT '',
    [EMAIL] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Order_Meet] (
    [ORDER_NUMBER] numeric(15,2) NULL DEFAULT 0,
    [MEETING] varchar(10) NULL DEFAULT '',
    [REGISTERED_BY_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Order_Badge] (
    [ORDER_NUMBER] numeric(15,2) NULL DEFAULT 0,
    [BADGE_NUMBER] int NULL DEFAULT 0,
    [FULL_NAME] varchar(255) NULL DEFAULT '',
    [TITLE] varchar(255) NULL DEFAULT '',
    [COMPANY] varchar(255) NULL DEFAULT '',
    [FULL_ADDRESS] varchar(255) NULL DEFAULT '',
    [PREFIX] varchar(255) NULL DEFAULT '',
    [FIRST_NAME] varchar(255) NULL DEFAULT '',
    [MIDDLE_NAME] varchar(255) NULL DEFAULT '',
    [LAST_NAME] varchar(255) NULL DEFAULT '',
    [SUFFIX] varchar(255) NULL DEFAULT '',
    [DESIGNATION] varchar(255) NULL DEFAULT '',
    [INFORMAL] varchar(255) NULL DEFAULT '',
    [ADDRESS_1] varchar(255) NULL DEFAULT '',
    [ADDRESS_2] varchar(255) NULL DEFAULT '',
    [ADDRESS_3] varchar(255) NULL DEFAULT '',
    [CITY] varchar(255) NULL DEFAULT '',
    [STATE_PROVINCE] varchar(255) NULL DEFAULT '',
    [ZIP] varchar(255) NULL DEFAULT '',
    [COUNTRY] varchar(255) NULL DEFAULT '',
    [BAR_CODE] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Order_Lines] (
    [ORDER_NUMBER] numeric(15,2) NULL DEFAULT 0
)
CREATE TABLE [dbo].[Order_Payments] (
    [ORDER_NUMBER] numeric(15,2) NULL DEFAULT 0
)
CREATE TABLE [dbo].[Meet_Master] (
    [MEETING] varchar(10) NULL DEFAULT '',
    [STATUS] varchar(5) NULL DEFAULT '',
    [CONTACT_ID] varchar(10) NULL DEFAULT '',
    [TOTAL_REGISTRANTS] int NULL DEFAULT 0,
    [TOTAL_CANCELATIONS] int NULL DEFAULT 0,
    [HEAD_COUNT] int NULL DEFAULT 0
)
CREATE TABLE [dbo].[Invoice] (
    [REFERENCE_NUM] int NULL DEFAULT 0,
    [BALANCE] numeric(15,2) NULL DEFAULT 0,
    [BT_ID] varchar(10) NULL DEFAULT '',
    [ST_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Invoice_Lines] (
    [ST_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Subscriptions] (
    [ID] varchar(10) NULL DEFAULT '',
    [BT_ID] varchar(10) NULL DEFAULT '',
    [PRODUCT_CODE] varchar(31) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Cert_Register] (
    [SEQN] int NULL DEFAULT 0,
    [STUDENT_ID] varchar(10) NULL DEFAULT '',
    [BT_ID] varchar(10) NULL DEFAULT '',
    [REGISTRATION_ITEM] varchar(255) NULL DEFAULT '',
    [REQUIREMENT_TYPE] tinyint NULL DEFAULT 0,
    [ENROLLED_DATE] datetime NULL,
    [COMPLETION_DATE] datetime NULL,
    [ACTIVITY_SEQN] int NULL DEFAULT 0,
    [PROGRAM_REG_SEQN] int NULL DEFAULT 0,
    [REG_TYPE] varchar(1) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Activity] (
    [SEQN] int NULL DEFAULT 0,
    [ID] varchar(10) NULL DEFAULT '',
    [CO_ID] varchar(10) NULL DEFAULT '',
    [OTHER_ID] varchar(10) NULL DEFAULT '',
    [SOLICITOR_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Relationship] (
    [ID] varchar(10) NULL DEFAULT '',
    [TARGET_ID] varchar(10) NULL DEFAULT '',
    [TARGET_NAME] varchar(60) NULL DEFAULT '',
    [RELATION_TYPE] varchar(20) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Trans] (
    [TRANS_NUMBER] int NULL DEFAULT 0,
    [LINE_NUMBER] int NULL DEFAULT 0,
    [BT_ID] varchar(10) NULL DEFAULT '',
    [ST_ID] varchar(10) NULL DEFAULT '',
    [AMOUNT] money NULL DEFAULT 0,
    [SOURCE_SYSTEM] varchar(10) NULL DEFAULT '',
    [MEM_TRIB_ID] varchar(10) NULL DEFAULT '',
    [SOLICITOR_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Trans_Notify] (
    [NOTIFY_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Trans_SoftCredit] (
    [SOFT_CREDIT_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Comment_Log] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Comment_Types] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Booth_Hist] (
    [EXHB_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Booth] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [EXHB_COMP_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Form] (
    [EXHB_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Meet_Contact] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [CONT_ID] varchar(10) NULL DEFAULT '',
    [MEET_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Meet] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [EXHB_COMP_ID] varchar(10) NULL DEFAULT '',
    [MEET_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Prod] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [EXHB_COMP_ID] varchar(10) NULL DEFAULT '',
    [MEET_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Reg] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [REG_ID] varchar(10) NULL DEFAULT '',
    [NAME_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Srvc_Comp] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [CONT_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Srvc_Contr] (
    [NAME_ID] varchar(10) NULL DEFAULT '',
    [MEET_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Exhb_Wait_List] (
    [EXHB_ID] varchar(10) NULL DEFAULT '',
    [EXHB_COMP_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Mail_Subscribers] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Meet_Hotel] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Notify] (
    [ID] varchar(10) NULL DEFAULT '',
    [NOTIFY_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Product_Price] (
    [CUSTOMER_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Receipt] (
    [Name_ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[AutoPayInstruction] (
    [CustomerId] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Annuity] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Estates] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_PlannedGiving] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Volunteer] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Fin] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Security_Groups] (
    [ID] varchar(10) NULL DEFAULT '',
    [SECURITY_GROUP] varchar(30) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Note] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_Picture] (
    [ID] varchar(10) NULL DEFAULT '',
    [PICTURE_LOGO] image NULL
)
CREATE TABLE [dbo].[Name_Indexes] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Prospect] (
    [ImisID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Name_FR] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[UD_Table] (
    [TABLE_NAME] varchar(30) NULL DEFAULT ''
)
CREATE TABLE [dbo].[ContactMain] (
    [ContactKey] uniqueidentifier NULL,
    [SyncContactID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[CertificationProgramRegistration] (
    [ContactKey] uniqueidentifier NULL,
    [CertificationProgramKey] uniqueidentifier NULL
)
CREATE TABLE [dbo].[EventRegistrant] (
    [RegistrantID] varchar(10) NULL DEFAULT '',
    [EventCode] varchar(10) NULL DEFAULT '',
    [UserID] uniqueidentifier NULL,
    [SessionStartDate] datetime NULL,
    [RegistrantClass] varchar(255) NULL DEFAULT '',
    [FirstName] varchar(255) NULL DEFAULT '',
    [MiddleInitial] varchar(255) NULL DEFAULT '',
    [LastName] varchar(255) NULL DEFAULT '',
    [Address1] varchar(255) NULL DEFAULT '',
    [Address2] varchar(255) NULL DEFAULT '',
    [Address3] varchar(255) NULL DEFAULT '',
    [City] varchar(255) NULL DEFAULT '',
    [StateProvince] varchar(255) NULL DEFAULT '',
    [PostalCode] varchar(255) NULL DEFAULT '',
    [ApplyPermanentChanges] bit NULL DEFAULT 0,
    [AddressPurpose] varchar(255) NULL DEFAULT '',
    [Phone] varchar(255) NULL DEFAULT '',
    [Email] varchar(255) NULL DEFAULT '',
    [Country] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[EventRegistrationAnswer] (
    [RegistrantID] varchar(10) NULL DEFAULT '',
    [EventCode] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[EventGuest] (
    [RegistrantID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[FormResponse] (
    [FormResponseKey] uniqueidentifier NULL,
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[FormResponseField] (
    [FormResponseFieldKey] uniqueidentifier NULL,
    [FormResponseKey] uniqueidentifier NULL,
    [FormDefinitionFieldKey] uniqueidentifier NULL
)
CREATE TABLE [dbo].[Cmty_Email_Notification] (
    [ID] varchar(10) NULL DEFAULT '',
    [COMMUNITY_SEQ] int NULL DEFAULT 0,
    [NOTIFICATION_TYPE] varchar(255) NULL DEFAULT '',
    [STATUS] varchar(5) NULL DEFAULT '',
    [NOTIFICATION_FREQ] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Cmty_Invitees] (
    [ID] varchar(10) NULL DEFAULT '',
    [COMMUNITY_SEQ] int NULL DEFAULT 0
)
CREATE TABLE [dbo].[Cmty_Subscription] (
    [ID] varchar(10) NULL DEFAULT '',
    [COMMUNITY_SEQ] int NULL DEFAULT 0
)
CREATE TABLE [dbo].[Cmty_Administrators] (
    [ID] varchar(10) NULL DEFAULT '',
    [COMMUNITY_SEQ] int NULL DEFAULT 0
)
CREATE TABLE [dbo].[Cmty_Read_Tracking] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Cmty_Shared_Files] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Cmty_News] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Cmty_Discussion_Posts] (
    [ID] varchar(10) NULL DEFAULT ''
)
CREATE TABLE [dbo].[Gen_Tables] (
    [TABLE_NAME] varchar(30) NULL DEFAULT '',
    [CODE] varchar(60) NULL DEFAULT '',
    [SUBSTITUTE] varchar(255) NULL DEFAULT '',
    [DESCRIPTION] varchar(255) NULL DEFAULT ''
)
CREATE TABLE [dbo].[CommunicationPreference] (
    [ID] varchar(10) NULL DEFAULT '',
    [COMMUNICATION_TYPE] varchar(60) NULL DEFAULT '',
    [OPT_IN] bit NULL DEFAULT 0
)

INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.Version', '20.2.65.9955')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.SystemName', 'iMIS')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.LicensedTo', 'Example Association of Members')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.SerialNo', '204711-20')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.UsersLicensed', '25')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.MaximumRecords', '0')
INSERT System_Params (ParameterName, ShortValue) VALUES ('Member_Control.FindListMaximum', '500')
INSERT System_Params (ParameterName, ShortValue) VALUES ('Member_Control.FindListFieldNames', 'Name.ID,Name.FULL_NAME')
INSERT System_Params (ParameterName, ShortValue) VALUES ('Member_Control.CPDupFormulaSQL', 'dbo.fn_asi_convert_foreign_string(UPPER(Name.LAST_NAME+Name.FIRST_NAME))')
INSERT Users (UserId, LevelMembership) VALUES ('MANAGER', 4)
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('M', 0, 'Member')
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('NM', 0, 'Non-member')
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('CM', 1, 'Company member')
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('C', 1, 'Company')
