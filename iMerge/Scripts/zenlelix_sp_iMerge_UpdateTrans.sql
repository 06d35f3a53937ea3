-- zenlelix_sp_iMerge_UpdateTrans 4.2.1.0
-- Moves the duplicate's financial transactions to the record that is kept: the bill-to and
-- ship-to IDs of every Trans row.
IF OBJECT_ID('dbo.zenlelix_sp_iMerge_UpdateTrans','P') IS NOT NULL
    DROP PROCEDURE dbo.zenlelix_sp_iMerge_UpdateTrans
CREATE PROCEDURE dbo.zenlelix_sp_iMerge_UpdateTrans
    @mergeToID varchar(10),
    @duplicateID varchar(10)
AS
BEGIN
    UPDATE dbo.Trans SET BT_ID = @mergeToID WHERE BT_ID = @duplicateID
    UPDATE dbo.Trans SET ST_ID = @mergeToID WHERE ST_ID = @duplicateID
    RETURN 0
END
