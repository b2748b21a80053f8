/*
 * Lists four ways an empty input line may be handled.
 */
namespace Ixrerex.Utils
{
  public enum EmptyLineBehavior
  {
    NoColumns,
    EmptyColumn,
    Ignore,
    EndOfFile
  }
}
