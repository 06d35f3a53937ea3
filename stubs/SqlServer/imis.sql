-- Stand-in for Microsoft SQL Server, part of stubs/SqlServer: the iMIS tables and columns the
-- product names, created on a new database, with the rows an ordinary iMIS 20 install holds
-- (system parameters of a licensee, the MANAGER user, member types).

CREATE TABLE [dbo].[Name] (
    [ID] varchar(10) NULL,
    [CO_ID] varchar(10) NULL,
    [BT_ID] varchar(10) NULL,
    [STATUS] varchar(5) NULL,
    [LAST_UPDATED] datetime NULL,
    [FULL_NAME] varchar(255) NULL,
    [TITLE] varchar(255) NULL,
    [COMPANY] varchar(255) NULL,
    [PREFIX] varchar(255) NULL,
    [FIRST_NAME] varchar(255) NULL,
    [MIDDLE_NAME] varchar(255) NULL,
    [LAST_NAME] varchar(255) NULL,
    [SUFFIX] varchar(255) NULL,
    [DESIGNATION] varchar(255) NULL,
    [INFORMAL] varchar(255) NULL,
    [LAST_FIRST] varchar(255) NULL,
    [COMPANY_SORT] varchar(255) NULL,
    [BILL_ADDRESS_NUM] int NULL,
    [MAIL_ADDRESS_NUM] int NULL,
    [ADDRESS_NUM_1] int NULL,
    [MEMBER_TYPE] varchar(5) NULL,
    [CO_MEMBER_TYPE] varchar(5) NULL,
    [COMPANY_RECORD] bit NULL,
    [WORK_PHONE] varchar(255) NULL,
    [FAX] varchar(255) NULL,
    [TOLL_FREE] varchar(255) NULL,
    [EMAIL] varchar(255) NULL,
    [DATE_ADDED] datetime NULL,
    [PREVIOUS_MT] varchar(5) NULL,
    [MT_CHANGE_DATE] datetime NULL,
    [PAID_THRU] datetime NULL,
    [JOIN_DATE] datetime NULL,
    [ZIP] varchar(255) NULL,
    [FULL_ADDRESS] varchar(255) NULL,
    [CITY] varchar(255) NULL,
    [STATE_PROVINCE] varchar(255) NULL,
    [COUNTRY] varchar(255) NULL,
    [MAIL_CODE] varchar(255) NULL,
    [CRRT] varchar(255) NULL,
    [BAR_CODE] varchar(255) NULL,
    [COUNTY] varchar(255) NULL,
    [US_CONGRESS] varchar(255) NULL,
    [STATE_SENATE] varchar(255) NULL,
    [STATE_HOUSE] varchar(255) NULL
)
CREATE TABLE [dbo].[Name_Address] (
    [ADDRESS_NUM] int NULL,
    [ID] varchar(10) NULL,
    [PREFERRED_MAIL] bit NULL,
    [COMPANY] varchar(255) NULL,
    [ADDRESS_1] varchar(255) NULL,
    [ADDRESS_2] varchar(255) NULL,
    [ADDRESS_3] varchar(255) NULL,
    [CITY] varchar(255) NULL,
    [STATE_PROVINCE] varchar(255) NULL,
    [ZIP] varchar(255) NULL,
    [COUNTRY] varchar(255) NULL,
    [CRRT] varchar(255) NULL,
    [DPB] varchar(255) NULL,
    [BAR_CODE] varchar(255) NULL,
    [COUNTRY_CODE] varchar(255) NULL,
    [ADDRESS_FORMAT] int NULL,
    [FULL_ADDRESS] varchar(255) NULL,
    [COUNTY] varchar(255) NULL,
    [US_CONGRESS] varchar(255) NULL,
    [STATE_SENATE] varchar(255) NULL,
    [STATE_HOUSE] varchar(255) NULL,
    [MAIL_CODE] varchar(255) NULL,
    [PHONE] varchar(255) NULL,
    [FAX] varchar(255) NULL,
    [TOLL_FREE] varchar(255) NULL,
    [COMPANY_SORT] varchar(255) NULL,
    [EMAIL] varchar(255) NULL,
    [LAST_UPDATED] datetime NULL,
    [LAST_VERIFIED] datetime NULL,
    [BAD_ADDRESS] varchar(255) NULL
)
CREATE TABLE [dbo].[Name_Log] (
    [DATE_TIME] datetime NULL,
    [LOG_TYPE] varchar(10) NULL,
    [SUB_TYPE] varchar(10) NULL,
    [USER_ID] varchar(60) NULL,
    [ID] varchar(10) NULL,
    [LOG_TEXT] varchar(255) NULL
)
CREATE TABLE [dbo].[System_Params] (
    [ParameterName] varchar(50) NULL,
    [ShortValue] varchar(255) NULL,
    [LongValue] text NULL
)
CREATE TABLE [dbo].[Users] (
    [UserId] varchar(60) NULL,
    [LevelMembership] int NULL
)
CREATE TABLE [dbo].[Member_Types] (
    [MEMBER_TYPE] varchar(5) NULL,
    [COMPANY_RECORD] bit NULL,
    [DESCRIPTION] varchar(255) NULL
)
CREATE TABLE [dbo].[Name_Security] (
    [ID] varchar(10) NULL,
    [WEB_LOGIN] varchar(60) NULL
)
CREATE TABLE [dbo].[Orders] (
    [ORDER_NUMBER] numeric(15,2) NULL,
    [ST_ID] varchar(10) NULL,
    [BT_ID] varchar(10) NULL,
    [CO_ID] varchar(10) NULL,
    [ST_ADDRESS_NUM] int NULL,
    [STATUS] varchar(10) NULL,
    [INVOICE_REFERENCE_NUM] int NULL,
    [CO_MEMBER_TYPE] varchar(5) NULL,
    [FULL_NAME] varchar(255) NULL,
    [TITLE] varchar(255) NULL,
    [COMPANY] varchar(255) NULL,
    [FULL_ADDRESS] varchar(255) NULL,
    [PREFIX] varchar(255) NULL,
    [FIRST_NAME] varchar(255) NULL,
    [MIDDLE_NAME] varchar(255) NULL,
    [LAST_NAME] varchar(255) NULL,
    [SUFFIX] varchar(255) NULL,
    [DESIGNATION] varchar(255) NULL,
    [INFORMAL] varchar(255) NULL,
    [LAST_FIRST] varchar(30) NULL,
    [COMPANY_SORT] varchar(255) NULL,
    [ADDRESS_1] varchar(255) NULL,
    [ADDRESS_2] varchar(255) NULL,
    [ADDRESS_3] varchar(255) NULL,
    [CITY] varchar(255) NULL,
    [STATE_PROVINCE] varchar(255) NULL,
    [ZIP] varchar(255) NULL,
    [COUNTRY] varchar(255) NULL,
    [DPB] varchar(255) NULL,
    [BAR_CODE] varchar(255) NULL,
    [PHONE] varchar(255) NULL,
    [FAX] varchar(255) NULL,
    [EMAIL] varchar(255) NULL
)
CREATE TABLE [dbo].[Order_Meet] (
    [ORDER_NUMBER] numeric(15,2) NULL,
    [MEETING] varchar(10) NULL,
    [REGISTERED_BY_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Order_Badge] (
    [ORDER_NUMBER] numeric(15,2) NULL,
    [BADGE_NUMBER] int NULL,
    [FULL_NAME] varchar(255) NULL,
    [TITLE] varchar(255) NULL,
    [COMPANY] varchar(255) NULL,
    [FULL_ADDRESS] varchar(255) NULL,
    [PREFIX] varchar(255) NULL,
    [FIRST_NAME] varchar(255) NULL,
    [MIDDLE_NAME] varchar(255) NULL,
    [LAST_NAME] varchar(255) NULL,
    [SUFFIX] varchar(255) NULL,
    [DESIGNATION] varchar(255) NULL,
    [INFORMAL] varchar(255) NULL,
    [ADDRESS_1] varchar(255) NULL,
    [ADDRESS_2] varchar(255) NULL,
    [ADDRESS_3] varchar(255) NULL,
    [CITY] varchar(255) NULL,
    [STATE_PROVINCE] varchar(255) NULL,
    [ZIP] varchar(255) NULL,
    [COUNTRY] varchar(255) NULL,
    [BAR_CODE] varchar(255) NULL
)
CREATE TABLE [dbo].[Order_Lines] (
    [ORDER_NUMBER] numeric(15,2) NULL
)
CREATE TABLE [dbo].[Order_Payments] (
    [ORDER_NUMBER] numeric(15,2) NULL
)
CREATE TABLE [dbo].[Meet_Master] (
    [MEETING] varchar(10) NULL,
    [STATUS] varchar(5) NULL,
    [CONTACT_ID] varchar(10) NULL,
    [TOTAL_REGISTRANTS] int NULL,
    [TOTAL_CANCELATIONS] int NULL,
    [HEAD_COUNT] int NULL
)
CREATE TABLE [dbo].[Invoice] (
    [REFERENCE_NUM] int NULL,
    [BALANCE] numeric(15,2) NULL,
    [BT_ID] varchar(10) NULL,
    [ST_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Invoice_Lines] (
    [ST_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Subscriptions] (
    [ID] varchar(10) NULL,
    [BT_ID] varchar(10) NULL,
    [PRODUCT_CODE] varchar(31) NULL
)
CREATE TABLE [dbo].[Cert_Register] (
    [SEQN] int NULL,
    [STUDENT_ID] varchar(10) NULL,
    [BT_ID] varchar(10) NULL,
    [REGISTRATION_ITEM] varchar(255) NULL,
    [REQUIREMENT_TYPE] tinyint NULL,
    [ENROLLED_DATE] datetime NULL,
    [COMPLETION_DATE] datetime NULL,
    [ACTIVITY_SEQN] int NULL,
    [PROGRAM_REG_SEQN] int NULL,
    [REG_TYPE] varchar(1) NULL
)
CREATE TABLE [dbo].[Activity] (
    [SEQN] int NULL,
    [ID] varchar(10) NULL,
    [CO_ID] varchar(10) NULL,
    [OTHER_ID] varchar(10) NULL,
    [SOLICITOR_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Relationship] (
    [ID] varchar(10) NULL,
    [TARGET_ID] varchar(10) NULL,
    [TARGET_NAME] varchar(60) NULL,
    [RELATION_TYPE] varchar(20) NULL
)
CREATE TABLE [dbo].[Trans] (
    [TRANS_NUMBER] int NULL,
    [LINE_NUMBER] int NULL,
    [BT_ID] varchar(10) NULL,
    [ST_ID] varchar(10) NULL,
    [AMOUNT] money NULL,
    [SOURCE_SYSTEM] varchar(10) NULL,
    [MEM_TRIB_ID] varchar(10) NULL,
    [SOLICITOR_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Trans_Notify] (
    [NOTIFY_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Trans_SoftCredit] (
    [SOFT_CREDIT_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Comment_Log] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Comment_Types] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Booth_Hist] (
    [EXHB_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Booth] (
    [EXHB_ID] varchar(10) NULL,
    [EXHB_COMP_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Form] (
    [EXHB_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Meet_Contact] (
    [EXHB_ID] varchar(10) NULL,
    [CONT_ID] varchar(10) NULL,
    [MEET_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Meet] (
    [EXHB_ID] varchar(10) NULL,
    [EXHB_COMP_ID] varchar(10) NULL,
    [MEET_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Prod] (
    [EXHB_ID] varchar(10) NULL,
    [EXHB_COMP_ID] varchar(10) NULL,
    [MEET_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Reg] (
    [EXHB_ID] varchar(10) NULL,
    [REG_ID] varchar(10) NULL,
    [NAME_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Srvc_Comp] (
    [EXHB_ID] varchar(10) NULL,
    [CONT_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Srvc_Contr] (
    [NAME_ID] varchar(10) NULL,
    [MEET_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Exhb_Wait_List] (
    [EXHB_ID] varchar(10) NULL,
    [EXHB_COMP_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Mail_Subscribers] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Meet_Hotel] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Notify] (
    [ID] varchar(10) NULL,
    [NOTIFY_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Product_Price] (
    [CUSTOMER_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Receipt] (
    [Name_ID] varchar(10) NULL
)
CREATE TABLE [dbo].[AutoPayInstruction] (
    [CustomerId] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Annuity] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Estates] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_PlannedGiving] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Volunteer] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Fin] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Security_Groups] (
    [ID] varchar(10) NULL,
    [SECURITY_GROUP] varchar(30) NULL
)
CREATE TABLE [dbo].[Name_Note] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_Picture] (
    [ID] varchar(10) NULL,
    [PICTURE_LOGO] image NULL
)
CREATE TABLE [dbo].[Name_Indexes] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Prospect] (
    [ImisID] varchar(10) NULL
)
CREATE TABLE [dbo].[Name_FR] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[UD_Table] (
    [TABLE_NAME] varchar(30) NULL
)
CREATE TABLE [dbo].[ContactMain] (
    [ContactKey] uniqueidentifier NULL,
    [SyncContactID] varchar(10) NULL
)
CREATE TABLE [dbo].[CertificationProgramRegistration] (
    [ContactKey] uniqueidentifier NULL,
    [CertificationProgramKey] uniqueidentifier NULL
)
CREATE TABLE [dbo].[EventRegistrant] (
    [RegistrantID] varchar(10) NULL,
    [EventCode] varchar(10) NULL,
    [UserID] uniqueidentifier NULL,
    [SessionStartDate] datetime NULL,
    [RegistrantClass] varchar(255) NULL,
    [FirstName] varchar(255) NULL,
    [MiddleInitial] varchar(255) NULL,
    [LastName] varchar(255) NULL,
    [Address1] varchar(255) NULL,
    [Address2] varchar(255) NULL,
    [Address3] varchar(255) NULL,
    [City] varchar(255) NULL,
    [StateProvince] varchar(255) NULL,
    [PostalCode] varchar(255) NULL,
    [ApplyPermanentChanges] bit NULL,
    [AddressPurpose] varchar(255) NULL,
    [Phone] varchar(255) NULL,
    [Email] varchar(255) NULL,
    [Country] varchar(255) NULL
)
CREATE TABLE [dbo].[EventRegistrationAnswer] (
    [RegistrantID] varchar(10) NULL,
    [EventCode] varchar(10) NULL
)
CREATE TABLE [dbo].[EventGuest] (
    [RegistrantID] varchar(10) NULL
)
CREATE TABLE [dbo].[FormResponse] (
    [FormResponseKey] uniqueidentifier NULL,
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[FormResponseField] (
    [FormResponseFieldKey] uniqueidentifier NULL,
    [FormResponseKey] uniqueidentifier NULL,
    [FormDefinitionFieldKey] uniqueidentifier NULL
)
CREATE TABLE [dbo].[Cmty_Email_Notification] (
    [ID] varchar(10) NULL,
    [COMMUNITY_SEQ] int NULL,
    [NOTIFICATION_TYPE] varchar(255) NULL,
    [STATUS] varchar(5) NULL,
    [NOTIFICATION_FREQ] varchar(10) NULL
)
CREATE TABLE [dbo].[Cmty_Invitees] (
    [ID] varchar(10) NULL,
    [COMMUNITY_SEQ] int NULL
)
CREATE TABLE [dbo].[Cmty_Subscription] (
    [ID] varchar(10) NULL,
    [COMMUNITY_SEQ] int NULL
)
CREATE TABLE [dbo].[Cmty_Administrators] (
    [ID] varchar(10) NULL,
    [COMMUNITY_SEQ] int NULL
)
CREATE TABLE [dbo].[Cmty_Read_Tracking] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Cmty_Shared_Files] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Cmty_News] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Cmty_Discussion_Posts] (
    [ID] varchar(10) NULL
)
CREATE TABLE [dbo].[Gen_Tables] (
    [TABLE_NAME] varchar(30) NULL,
    [CODE] varchar(60) NULL,
    [SUBSTITUTE] varchar(255) NULL,
    [DESCRIPTION] varchar(255) NULL
)
CREATE TABLE [dbo].[CommunicationPreference] (
    [ID] varchar(10) NULL,
    [COMMUNICATION_TYPE] varchar(60) NULL,
    [OPT_IN] bit NULL
)

INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.Version', '20.2.65.9955')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.SystemName', 'iMIS')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.LicensedTo', 'Example Association of Members')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.SerialNo', '204711-20')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.UsersLicensed', '25')
INSERT System_Params (ParameterName, ShortValue) VALUES ('System_Control.MaximumRecords', '0')
INSERT Users (UserId, LevelMembership) VALUES ('MANAGER', 4)
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('M', 0, 'Member')
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('NM', 0, 'Non-member')
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('CM', 1, 'Company member')
INSERT Member_Types (MEMBER_TYPE, COMPANY_RECORD, DESCRIPTION) VALUES ('C', 1, 'Company')
