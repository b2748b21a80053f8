/*
 * Declares data access operations where each lookup list is delivered through a callback taking
 * the loaded collection and an exception, rather than through a return value. Codes, cull types
 * and flags each use their own element type, while three code lookups share SpCdPrCode.
 */
namespace Ixrerex.Model
{
  using System;
  using System.Collections.ObjectModel;
  using Ixrerex.Model.StaticLists;
  using Microsoft.Win32;

  public interface IDataService
  {
    void GetSpeciesCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback);

    void GetConditionCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback);

    void GetProductCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback);

    void GetCullTypesAndAllowableMethods(Action<ObservableCollection<CullType>, Exception> callback);

    void GetCullMethods(Action<ObservableCollection<CullMethod>, Exception> callback);

    void GetFlagCodes(Action<ObservableCollection<FlagCode>, Exception> callback);

    /// <summary>
    /// Unlike the lookup methods, this returns its result directly instead of through a callback.
    /// </summary>
    OpenFileDialog SelectFiles(string initialDir = null, string filter = null, bool multiselect = false, string title = null);
  }
}
