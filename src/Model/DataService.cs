/*
 * Supplies the application's fixed lookup lists (flags, species, conditions, products, cull types
 * and cull methods) and opens a file picker. Each list is built on its first request, stored in a
 * field and handed back synchronously through the callback with a null error. Later calls hand
 * back the same collection object, so a change one caller makes to it is seen by every other
 * caller. Cull types are assembled from the cached cull methods, filtered per type by a fixed list
 * of allowed method ids. Each cull type takes its default method from a clone of the current
 * defaults settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using Ixrerex.Model.StaticLists;
using Ixrerex.Properties;

namespace Ixrerex.Model
{
    /// <summary>
    /// Implements the data-service contract with in-memory lists built from resource strings, and
    /// each Get method runs its callback before returning.
    /// </summary>
    public class DataService : IDataService
    {
        #region Fields

        /// <summary>
        /// Lazily filled caches, one per list; null means the list is not built yet, and once set
        /// the same instance goes to every caller.
        /// </summary>
        private ObservableCollection<SpCdPrCode> _speciesCodes;
        private ObservableCollection<SpCdPrCode> _conditionCodes;
        private ObservableCollection<SpCdPrCode> _productCodes;
        /// <summary>
        /// _cullTypes depends on _cullMethods, because every cull type draws its allowed methods
        /// from that cache.
        /// </summary>
        private ObservableCollection<CullType> _cullTypes;
        private ObservableCollection<CullMethod> _cullMethods;
        private ObservableCollection<FlagCode> _flags;
       
        #endregion

        #region IDataService Members

        /// <summary>
        /// Flag list: an empty placeholder at FlagId 0 followed by three flags with ids 1 to 3, so
        /// a flag's position in the collection equals its FlagId.
        /// </summary>
        public void GetFlagCodes(Action<ObservableCollection<FlagCode>, Exception> callback)
        {
            // Built only on the first call; nothing here resets the field, so the list lasts as
            // long as this service instance.
            if (_flags == null)
            {
                _flags = new ObservableCollection<FlagCode>
                             {
                                 new FlagCode
                                     {FlagId = 0, Code = string.Empty, Name = string.Empty},
                                 new FlagCode
                                     {FlagId = 1, Code = Resources.FlagCode_Asterisk, Name = Resources.Flag_Incomplete},
                                 new FlagCode
                                     {FlagId = 2, Code = Resources.FlagCode_B, Name = Resources.Flag_ButtSectionOfLog},
                                 new FlagCode
                                     {FlagId = 3, Code = Resources.FlagCode_T, Name = Resources.Flag_TopSectionOfLog},
                             };
            }

            // The error argument is always null. An exception while building would escape to the
            // caller instead and leave the field null, so the next call builds again.
            callback(_flags, null);
        }
        /// <summary>
        /// Species list of 21 entries: the empty entry at Id 0, then Ids 1 to 20 in the order
        /// listed, so index 4 holds Id 4. Code and Name text comes from the application's
        /// resources, not literals, so changing a resource changes what is shown without changing
        /// any Id.
        /// </summary>
        public void GetSpeciesCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback)
        {
            if (_speciesCodes == null)
            {
                _speciesCodes = new ObservableCollection<SpCdPrCode>
                                    {
                                        new SpCdPrCode
                                            {
                                                // Include empty for validation
                                                Id = 0, Code = string.Empty,
                                                Name = string.Empty
                                            },
                                        new SpCdPrCode
                                            {Id = 1, Code = Resources.SpeciesCode_A, Name = Resources.Species_Aspen},
                                        new SpCdPrCode
                                            {Id = 2, Code = Resources.SpeciesCode_AB, Name = Resources.Species_AspenPoplar},
                                        new SpCdPrCode
                                            {Id = 3, Code = Resources.SpeciesCode_B, Name = Resources.Species_Birch},
                                        new SpCdPrCode
                                            {Id = 4, Code = Resources.SpeciesCode_DF, Name = Resources.Species_DouglasFir},
                                        new SpCdPrCode
                                            {Id = 5, Code = Resources.SpeciesCode_F, Name = Resources.Species_BalsamFir},
                                        new SpCdPrCode
                                            {Id = 6, Code = Resources.SpeciesCode_FA, Name = Resources.Species_AlpineFir},
                                        new SpCdPrCode
                                            {Id = 7, Code = Resources.SpeciesCode_IC, Name = Resources.Species_IncidentalConiferous},
                                        new SpCdPrCode
                                            {Id = 8, Code = Resources.SpeciesCode_ID, Name = Resources.Species_IncidentalDeciduous},
                                        new SpCdPrCode
                                            {Id = 9, Code = Resources.SpeciesCode_IF, Name = Resources.Species_IncidentalFir},
                                        new SpCdPrCode
                                            {Id = 10, Code = Resources.SpeciesCode_LT, Name = Resources.Species_Larch},
                                        new SpCdPrCode
                                            {Id = 11, Code = Resources.SpeciesCode_OC, Name = Resources.Species_OtherConiferous},
                                        new SpCdPrCode
                                            {Id = 12, Code = Resources.SpeciesCode_OD, Name = Resources.Species_OtherDeciduous},
                                        new SpCdPrCode
                                            {Id = 13, Code = Resources.SpeciesCode_P, Name = Resources.Species_Pine},
                                        new SpCdPrCode
                                            {Id = 14, Code = Resources.SpeciesCode_PB, Name = Resources.Species_BlackPoplar},
                                        new SpCdPrCode
                                            {Id = 15, Code = Resources.SpeciesCode_PF, Name = Resources.Species_LimberPine},
                                        new SpCdPrCode
                                            {Id = 16, Code = Resources.SpeciesCode_PW, Name = Resources.Species_WhitebarkPine},
                                        new SpCdPrCode
                                            {Id = 17, Code = Resources.SpeciesCode_S, Name = Resources.Species_Spruce},
                                        new SpCdPrCode
                                            {Id = 18, Code = Resources.SpeciesCode_SB, Name = Resources.Species_BlackSpruce},
                                        new SpCdPrCode
                                            {Id = 19, Code = Resources.SpeciesCode_SE, Name = Resources.Species_EngelmannSpruce},
                                        new SpCdPrCode
                                            {Id = 20, Code = Resources.SpeciesCode_SP, Name = Resources.Species_SprucePine},
                                    };
            }

            // Passes the cached instance itself, so adding or removing items changes the list for
            // every later caller.
            callback(_speciesCodes, null);
        }

        /// <summary>
        /// Condition codes follow the same pattern: the empty entry at Id 0, then Ids 1 to 9, ten
        /// entries in all, with index equal to Id.
        /// </summary>
        public void GetConditionCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback)
        {
            // Same one-time build as the species list; the field keeps the first result.
            if (_conditionCodes == null)
            {
                _conditionCodes = new ObservableCollection<SpCdPrCode>
                                      {
                                          new SpCdPrCode
                                              {
                                                  // Include empty for validation
                                                  Id = 0, Code = string.Empty,
                                                  Name = string.Empty
                                              },
                                          new SpCdPrCode
                                              {Id = 1, Code = Resources.ConditionCode_BD, Name = Resources.Condition_Blowdown},
                                          new SpCdPrCode
                                              {Id = 2, Code = Resources.ConditionCode_BK, Name = Resources.Condition_BeetleKilled },
                                          new SpCdPrCode
                                              {Id = 3, Code = Resources.ConditionCode_D, Name = Resources.Condition_Dead},
                                          new SpCdPrCode
                                              {Id = 4, Code = Resources.ConditionCode_EN, Name = Resources.Condition_Endangered},
                                          new SpCdPrCode
                                              {Id = 5, Code = Resources.ConditionCode_FK, Name = Resources.Condition_FireKilled},
                                          new SpCdPrCode
                                              {Id = 6, Code = Resources.ConditionCode_GR, Name = Resources.Condition_Green},
                                          new SpCdPrCode
                                              {Id = 7, Code = Resources.ConditionCode_ID, Name = Resources.Condition_InsectDamaged},
                                          new SpCdPrCode
                                              {Id = 8, Code = Resources.ConditionCode_IS, Name = Resources.Condition_IndustrialSalvage},
                                          new SpCdPrCode
                                              {Id = 9, Code = Resources.ConditionCode_OD, Name = Resources.Condition_OtherDamage},
                                      };
            }

            callback(_conditionCodes, null);
        }

        /// <summary>
        /// Product list of 11 entries. The Ids are consecutive positions 0 to 10 and are separate
        /// from the Code values: Id 3 pairs with ProductCode_05 and Id 10 with ProductCode_99.
        /// </summary>
        public void GetProductCodes(Action<ObservableCollection<SpCdPrCode>, Exception> callback)
        {
            // Built once; later calls skip straight to the callback.
            if (_productCodes == null)
            {
                _productCodes = new ObservableCollection<SpCdPrCode>
                                    {
                                        new SpCdPrCode
                                            {
                                                // Include empty for validation
                                                Id = 0, Code = string.Empty,
                                                Name = string.Empty
                                            },
                                        new SpCdPrCode
                                            {Id = 1, Code = Resources.ProductCode_01, Name = Resources.Product_ConiferSawlogsPulp},
                                        new SpCdPrCode
                                            {Id = 2, Code = Resources.ProductCode_02, Name = Resources.Product_DecidousPulpwood},
                                        new SpCdPrCode
                                            {Id = 3, Code = Resources.ProductCode_05, Name = Resources.Product_ClassBPost},
                                        new SpCdPrCode
                                            {Id = 4, Code = Resources.ProductCode_06, Name = Resources.Product_SmallStemConifer},
                                        new SpCdPrCode
                                            {Id = 5, Code = Resources.ProductCode_13, Name = Resources.Product_Chips},
                                        new SpCdPrCode
                                            {Id = 6, Code = Resources.ProductCode_14, Name = Resources.Product_Veneer},
                                        new SpCdPrCode
                                            {Id = 7, Code = Resources.ProductCode_18, Name = Resources.Product_OrientedStrandBoard},
                                        new SpCdPrCode
                                            {Id = 8, Code = Resources.ProductCode_19, Name = Resources.Product_LaminatedVeneerLumber},
                                        new SpCdPrCode
                                            {Id = 9, Code = Resources.ProductCode_20, Name = Resources.Product_Fuelwoods},
                                        new SpCdPrCode
                                            {Id = 10, Code = Resources.ProductCode_99, Name = Resources.Product_Undersize},
                                    };
            }

            callback(_productCodes, null);
        }

        /// <summary>
        /// Builds seven cull types plus a default-constructed CullType at position 0, so positions
        /// 1 to 7 hold CullTypeId 1 to 7. Each type's default method id is parsed from the matching
        /// MethodCullType setting. The defaults are read only when the list is first built, so
        /// later changes to them do not reach the cached list.
        /// </summary>
        public void GetCullTypesAndAllowableMethods(Action<ObservableCollection<CullType>, Exception> callback)
        {
            if (_cullTypes == null)
            {
                // A clone of the current defaults settings
                var defaults = (DefaultConfig)App.ManageDefaults.GetDefaults().Clone();

                // int.Parse throws if a setting is null or not an integer, and that exception
                // leaves before _cullTypes is assigned, so the next call tries again. With the
                // DefaultConfig constructor values, cull type 2 gets default method 8 and allowed
                // methods 3, 4, 5, 7 and 8.
                _cullTypes = new ObservableCollection<CullType>
                                 {
                                     new CullType(),
                                     BuildCullTypeWithAllowedCullMethods(1, Resources.CullTypeCode_1, Resources.CullType_HeartRot, int.Parse(defaults.MethodCullType.MethodCullType1)
                                        , new[]
                                                                {
                                                                    2, 3, 4,
                                                                    5, 6, 7
                                                                }),
                                     BuildCullTypeWithAllowedCullMethods(2, Resources.CullTypeCode_2, Resources.CullType_EndRot, int.Parse(defaults.MethodCullType.MethodCullType2),
                                                                    new[]
                                                                        {
                                                                            3, 4, 5,
                                                                            7, 8
                                                                        }),
                                     BuildCullTypeWithAllowedCullMethods(3, Resources.CullTypeCode_3, Resources.CullType_SapRot, int.Parse(defaults.MethodCullType.MethodCullType3),
                                                                    new[]
                                                                        {
                                                                            1, 2, 3,
                                                                            4, 5, 7
                                                                        }),
                                     BuildCullTypeWithAllowedCullMethods(4, Resources.CullTypeCode_4, Resources.CullType_CatFace, int.Parse(defaults.MethodCullType.MethodCullType4),
                                                                    new[]
                                                                        {
                                                                            2, 3, 4,
                                                                            5, 7
                                                                        }),
                                     BuildCullTypeWithAllowedCullMethods(5, Resources.CullTypeCode_5, Resources.CullType_Crook, int.Parse(defaults.MethodCullType.MethodCullType5),
                                                                    new[]
                                                                        {
                                                                            2, 3, 4,
                                                                            7
                                                                        }),
                                     BuildCullTypeWithAllowedCullMethods(6, Resources.CullTypeCode_6, Resources.CullType_ShakeCracks, int.Parse(defaults.MethodCullType.MethodCullType6),
                                                                    new[]
                                                                        {
                                                                            2, 3, 4,
                                                                            5, 7
                                                                        }),
                                     BuildCullTypeWithAllowedCullMethods(7, Resources.CullTypeCode_7, Resources.CullType_Crotch, int.Parse(defaults.MethodCullType.MethodCullType7),
                                                                    new[]
                                                                        {
                                                                            2, 3, 4,
                                                                            5, 7
                                                                        })
                                 };
            }

            // Every call gets the same collection; each CullType inside carries its own
            // CullMethods collection built by the helper below.
            callback(_cullTypes, null);
        }

        /// <summary>
        /// Callback form of the synchronous accessor below: it passes the cached method list with a
        /// null error.
        /// </summary>
        public void GetCullMethods(Action<ObservableCollection<CullMethod>, Exception> callback)
        {
            callback(GetCullMethods(), null);
        }

        /// <summary>
        /// Synchronous accessor that BuildCullTypeWithAllowedCullMethods also uses, so requesting
        /// cull types fills this cache as well.
        /// </summary>
        public ObservableCollection<CullMethod> GetCullMethods()
        {
            // Built on first use by whichever caller arrives first, this method or the cull-type
            // builder.
            if (_cullMethods == null)
            {
                // Eight methods with CullMethodId 1 to 8 and no empty placeholder, so the method
                // with id n sits at index n - 1; id 5 is at index 4. C1Info to C3Info each hold
                // one resource text, and a slot a method does not use gets CullMethod_Info_NA.
                // Method 1 uses two slots, method 5 uses all three, and method 7 uses one.
                _cullMethods = new ObservableCollection<CullMethod>
                                   {
                                       new CullMethod
                                           {
                                               CullMethodId = 1, Code = Resources.CullMethodCode_1,
                                               Name = Resources.CullMethod_DiameterReduction,
                                               C1Info = Resources.SoundWoodButtDiameterCm,
                                               C2Info = Resources.SoundWoodTopDiameterCm,
                                               C3Info = Resources.CullMethod_Info_NA
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 2, Code = Resources.CullMethodCode_2,
                                               Name = Resources.CullMethod_LengthReduction,
                                               C1Info = Resources.CullLengthInDm,
                                               C2Info = Resources.CullMethod_Info_NA,
                                               C3Info = Resources.CullMethod_Info_NA
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 3, Code = Resources.CullMethodCode_3,
                                               Name = Resources.CullMethod_PercentageReduction,
                                               C1Info = Resources.CullPercent,
                                               C2Info = Resources.CullMethod_Info_NA,
                                               C3Info = Resources.CullMethod_Info_NA
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 4, Code = Resources.CullMethodCode_4,
                                               Name = Resources.CullMethod_FractionsReduction,
                                               C1Info = Resources.Numerator,
                                               C2Info = Resources.Denominator,
                                               C3Info = Resources.CullMethod_Info_NA
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 5, Code = Resources.CullMethodCode_5,
                                               Name = Resources.CullMethod_BlockingOut,
                                               C1Info = Resources.CullHeightCm,
                                               C2Info = Resources.CullWidthCm,
                                               C3Info = Resources.CullLengthInDm
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 6, Code = Resources.CullMethodCode_6,
                                               Name = Resources.CullMethod_InternalLogReduction,
                                               C1Info = Resources.CullTopDiamCm,
                                               C2Info = Resources.CullButtDiamCm,
                                               C3Info = Resources.CullLengthInDm
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 7, Code = Resources.CullMethodCode_7,
                                               Name = Resources.CullMethod_CubeReduction,
                                               C1Info = Resources.CullVolumeCuMx1000,
                                               C2Info = Resources.CullMethod_Info_NA,
                                               C3Info = Resources.CullMethod_Info_NA
                                           },
                                       new CullMethod
                                           {
                                               CullMethodId = 8, Code = Resources.CullMethodCode_8,
                                               Name = Resources.CullMethod_EndRotReduction,
                                               C1Info = Resources.LargeEndDiameterCm,
                                               C2Info = Resources.CullDiamAtAffectedEnd,
                                               C3Info = Resources.CullLengthInDm
                                           }
                                   };
            }
            // Returns the cached collection itself, not a copy.
            return _cullMethods;
        }

        /// <summary>
        /// Joins the allowed id list against the cached cull methods. Each id that matches a
        /// CullMethodId yields that method, an id with no match is dropped, and a repeated id
        /// yields the method twice. The result is sorted by id, so {3, 8, 5} gives methods 3, 5 and
        /// 8.
        /// </summary>
        private CullType BuildCullTypeWithAllowedCullMethods(int id, string code, string name, int defaultCullMethodId, System.Collections.Generic.IEnumerable<int> allowedCullMethodsInts)
        {
            // Makes sure _cullMethods is built before the join reads it.
            var cullMethodTypes = GetCullMethods();
            // The join enumerates allowedCullMethodsInts once and copies the ordered result into a
            // new ObservableCollection. Each cull type therefore owns its own collection, and
            // adding or removing items there leaves the shared method list unchanged.
            var allowableMethodsForCullType = new ObservableCollection<CullMethod>(allowedCullMethodsInts.Join(
                                                                                       cullMethodTypes,
                                                                                       cullMethodsInts => cullMethodsInts,
                                                                                       cullMethod => cullMethod.CullMethodId,
                                                                                       (cullMethodsInts, cullMethod) => cullMethod)
                                                                                       .OrderBy(c => c.CullMethodId)
                                                                                       .ToList());
            // defaultCullMethodId is stored as given; nothing here checks that it is among the
            // allowed methods.
            var cullType = new CullType
            {
                CullTypeId = id, Code = code,
                Name = name,
                DefaultCullMethodId = defaultCullMethodId,
                CullMethods = allowableMethodsForCullType
            };
            return cullType;
        }

        /// <summary>
        /// Opens a WPF open-file dialog owned by the main window and, once the user confirms,
        /// returns the dialog so the caller can read FileName or FileNames from it. Cancelling or
        /// closing returns null. A null or empty argument falls back to a default set below, and
        /// multiselect defaults to false.
        /// </summary>
        public OpenFileDialog SelectFiles(string initialDir = null, string filter = null, bool multiselect = false, string title = null)
        {
            var dialog = new OpenFileDialog();

            // An empty title keeps the dialog's standard caption.
            if (!string.IsNullOrEmpty(title))
                dialog.Title = title;

            // With no starting folder, the dialog opens in the user's Personal (documents) folder.
            if (string.IsNullOrEmpty(initialDir))
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else
                dialog.InitialDirectory = initialDir;

            // Without a filter the CSV filter from resources is used. A supplied filter must
            // follow the dialog's description|pattern format, or setting it throws.
            if (string.IsNullOrEmpty(filter))
                dialog.Filter = Resources.CsvFileFilter;
            else
                dialog.Filter = filter;

            dialog.Multiselect = multiselect;

            // ShowDialog returns a nullable bool, and anything but true, including null, counts as
            // cancelled. The call blocks until the dialog closes and takes its owner from the
            // current WPF Application's MainWindow.
            if (dialog.ShowDialog(System.Windows.Application.Current.MainWindow) != true)
                return null;

            return dialog;
        }

        #endregion
    }
}
