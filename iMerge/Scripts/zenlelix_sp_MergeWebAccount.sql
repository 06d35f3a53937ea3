-- zenlelix_sp_MergeWebAccount 4.1.23 (iMIS 15 and 20)
-- Merges the duplicate's web account into the kept record's: its sign-in moves over when the
-- kept record has none and is removed otherwise; its security groups move over, those the kept
-- record already has are removed.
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
    DELETE d
      FROM dbo.Name_Security_Groups d
      JOIN dbo.Name_Security_Groups m ON m.ID = @MergeToID
       AND m.SECURITY_GROUP = d.SECURITY_GROUP
     WHERE d.ID = @DuplicateID
    UPDATE dbo.Name_Security_Groups SET ID = @MergeToID WHERE ID = @DuplicateID
    RETURN 0
END
