-- zenlelix_sp_iMerge_UpdateCommunications 4.4.3.0
-- Moves the duplicate's communication preferences to the record that is kept; a preference the
-- kept record already has for the same communication type stays, and the duplicate's is removed.
IF OBJECT_ID('dbo.zenlelix_sp_iMerge_UpdateCommunications','P') IS NOT NULL
    DROP PROCEDURE dbo.zenlelix_sp_iMerge_UpdateCommunications
CREATE PROCEDURE dbo.zenlelix_sp_iMerge_UpdateCommunications
    @DUPLICATE_ID varchar(10),
    @MERGE_TO_ID varchar(10)
AS
BEGIN
    DELETE d
      FROM dbo.CommunicationPreference d
      JOIN dbo.CommunicationPreference m ON m.ID = @MERGE_TO_ID
       AND m.COMMUNICATION_TYPE = d.COMMUNICATION_TYPE
     WHERE d.ID = @DUPLICATE_ID
    UPDATE dbo.CommunicationPreference SET ID = @MERGE_TO_ID WHERE ID = @DUPLICATE_ID
    RETURN 0
END
