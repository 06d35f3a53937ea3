/*
 * Writable column metadata: string data type and nullability, plus nullable length, precision,
 * radix and scale.
 */
namespace Zenlelix.IdupeFinder.Domain.Validations
{
  public interface IFieldInfo
  {
    #region Properties

    string DataType { get; set; }
    string IsNullable { get; set; }
    int? CharacterMaximumLength { get; set; }
    byte? NumericPrecision { get; set; }
    short? NumericPrecisionRadix { get; set; }
    int? NumericScale { get; set; }

    #endregion Properties
  }
}
