using Zenlelix.Products.Domain.Deployment;

namespace Zenlelix.IdupeFinder.Scripts {
       [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.TextTemplating", "15.0.0.0")]
       public class SchemaData : CSchemaData {

        public override string TransformText() {
            Write("-- ==============================================================================================\r\n");
            Write("-- C:\\TFS\\Source\\Products\\iDupe Finder\\Zenlelix.IdupeFinder.Scripts\\Sql\\Tables\\100 zenlelix_iDupeFinder.sql\r\n");
            Write("-- ==============================================================================================\r\n\r\n");

            Write("/*******************************************************************\r\n");
            Write("Name:           100 zenlelix_iDupeFinder.sql\r\n");
            Write("Description:    Create new setup table zenlelix_iDupeFinder\r\n");
            Write("Notes:\r\n");
            Write("Change Log:\r\n");
            Write("2013.06.11 (Jordan) Initial script. See CW 32939.\r\n");
            Write("2014.02.13 (Jordan) Initial script. See CW 38046.\r\n");
            Write("********************************************************************/\r\n");
            Write("IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='zenlelix_iDupeFinder')\r\n");
            Write("BEGIN\r\n");
            Write("\tEXEC sp_rename 'zenlelix_iDupeFinder', 'zenlelix_iMerge_DuplicateFinder'\r\n");
            Write("END\r\n");
            Write("GO\r\n\r\n");

            Write("IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='zenlelix_iMerge_DuplicateFinder')\r\n");
            Write("BEGIN\r\n");
            Write("CREATE TABLE [dbo].[zenlelix_iMerge_DuplicateFinder](\r\n");
            Write("    [TABLE_NAME] [varchar](30) NOT NULL DEFAULT(''),\r\n");
            Write("    [CODE] [varchar](60) NOT NULL DEFAULT(''),\r\n");
            Write("    [DESCRIPTION] [varchar](4000) NOT NULL DEFAULT(''),\r\n");
            Write("    [SUBSTITUTE] [varchar](255) NOT NULL DEFAULT(''),\r\n");
            Write("    [TIME_STAMP] [timestamp] NULL,\r\n");
            Write(" CONSTRAINT [PK_zenlelix_iMerge_DuplicateFinder] PRIMARY KEY CLUSTERED \r\n");
            Write("(\r\n");
            Write("    [TABLE_NAME] ASC,\r\n");
            Write("    [CODE] ASC\r\n");
            Write(")--WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON) ON [PRIMARY]\r\n");
            Write(") ON [PRIMARY]\r\n\r\n");

            Write("GRANT SELECT,INSERT,UPDATE,DELETE ON [dbo].[zenlelix_iMerge_DuplicateFinder] TO IMIS\r\n\r\n");

            Write("IF NOT EXISTS (SELECT * FROM dbo.Gen_Tables WHERE TABLE_NAME LIKE 'CSICONFIG/IDUPEFINDER%')\r\n");
            Write("BEGIN\r\n");

            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','CHECKFORFOREIGNCHARACTERS/1','N')\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','COUNTER','1')\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','DUPLICATERECORDCHECKFORMULA/1','UPPER((SUBSTRING(Name.ZIP,1,5) + (CASE WHEN Name.LAST_NAME<>'''' THEN (SUBSTRING(Name.LAST_NAME,1,4) + SUBSTRING(Name.FIRST_NAME,1,1)) ELSE SUBSTRING(Name.COMPANY,1,5) END)))')\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','DUPLICATERECORDFILTERFORMULA/1','NOT (Name.STATUS LIKE ''D%'')')\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','FINDLISTFIELDS/1','Name.ID, Name.FULL_NAME, Name.TITLE, Name.COMPANY, Name_Address.ADDRESS_1, Name.MEMBER_TYPE, Name.PREVIOUS_MT, Name.LAST_FIRST, Name.EMAIL, Name.DATE_ADDED, Name.LAST_UPDATED, Name.MT_CHANGE_DATE, Name_Address.LAST_UPDATED, Name.PAID_THRU, Name.JOIN_DATE')\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','FINDLISTMAXIMUM/1','5000')\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER','PROFILE/1','ZENLELIX Default Duplicate Search')\r\n\r\n");
            Write("END\r\n");

            Write("END\r\n");
            Write("GO\r\n");
            Write("\r\n");
            Write("/*******************************************************************\r\n");
            Write("Name:           100 zenlelix_iDupeFinder.sql\r\n");
            Write("Description:    Move data from Gen_Tables to zenlelix_iMerge_DuplicateFinder\r\n");
            Write("Notes:\r\n");
            Write("Change Log:     \r\n");
            Write("2013.06.11 (Jordan) Initial script. See CW 32939.\r\n");
            Write("2014.07.10 (Casey) Added changed table name from iDupeFinder to iMerge_iDuplicateFinder See CW 40448\r\n");
            Write("********************************************************************/\r\n");
            Write("IF EXISTS(\r\n");
            Write(" SELECT *\r\n");
            Write("   FROM dbo.Gen_Tables\r\n");
            Write("  WHERE TABLE_NAME LIKE 'CSICONFIG/IDUPEFINDER%'\r\n");
            Write(") AND NOT EXISTS(\r\n");
            Write(" SELECT *\r\n");
            Write("   FROM dbo.zenlelix_iMerge_DuplicateFinder\r\n");
            Write(")\r\n");
            Write("BEGIN\r\n");
            Write("BEGIN TRAN\r\n");
            Write(" INSERT dbo.zenlelix_iMerge_DuplicateFinder(TABLE_NAME, CODE, SUBSTITUTE, DESCRIPTION)\r\n");
            Write(" SELECT TABLE_NAME, CODE, SUBSTITUTE, DESCRIPTION\r\n");
            Write("   FROM dbo.Gen_Tables\r\n");
            Write("  WHERE TABLE_NAME LIKE 'CSICONFIG/IDUPEFINDER%'\r\n\r\n");

            Write(" DELETE dbo.Gen_Tables\r\n");
            Write("  WHERE TABLE_NAME LIKE 'CSICONFIG/IDUPEFINDER%'\r\n\r\n");

            Write("COMMIT\r\n");
            Write("END\r\n");
            Write("GO\r\n\r\n");

            return GenerationEnvironment.ToString();
        }
    }
}
