-- zenlelix_sp_MergeWebAccount 4.1.23 (iMIS 10)
-- Merges the duplicate's web sign-in into the kept record's: it moves over when the kept record
-- has none and is removed otherwise.
IF OBJECT_ID('dbo.zenlelix_sp_MergeWebAccount','P') IS NOT NULL
    DROP PROCEDURE dbo.zenlelix_sp_MergeWebAccount
CREATE PROCEDURE dbo.zenlelix_sp_MergeWebAccount
    @DuplicateID varchar(10),
    @MergeToID varchar(10)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.Name_Security WHERE ID = @MergeToID)
        UPDATE dbo.Name_Security SET ID = @MergeToID WHERE ID = @DuplicateID
    ELSE
        DELETE dbo.Name_Security WHERE ID = @DuplicateID
    RETURN 0
END
