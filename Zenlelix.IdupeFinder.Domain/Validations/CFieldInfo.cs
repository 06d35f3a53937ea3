/*
 * Settable column metadata: data type and nullability as strings, plus nullable length, precision,
 * radix and scale values.
 */
namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public class CFieldInfo : IFieldInfo
  {
    #region Public Properties

    public string DataType { get; set; }
    public string IsNullable { get; set; }
    public int? CharacterMaximumLength { get; set; }
    public byte? NumericPrecision { get; set; }
    public short? NumericPrecisionRadix { get; set; }
    public int? NumericScale { get; set; }

    #endregion Public Properties
  }
}
