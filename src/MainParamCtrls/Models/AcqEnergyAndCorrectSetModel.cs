/*
 * Holds the energy-window and correction settings of the acquisition panel and moves them to and
 * from a NovelDetectorImaging record. Each setter raises a change notification under its own
 * property name so bound controls refresh. SetParams loads the record into the properties.
 * GetParams writes them back and resolves the selected collimator name to a numeric ID through
 * CollimatorSource. The two calls are not exact inverses, because the collimator ID is written but
 * never read back.
 */
using System;
using System.Collections.ObjectModel;
using NovelSPECTAcqDefine;
using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;

namespace NovelSPECTAcqParamControl.MainParamCtrls.Models
{
    public class AcqEnergyAndCorrectSetModel : BaseViewModel
    {
        #region binding

        /// <summary>
        /// Item lists offered to the view; the methods below copy only the selected names, never
        /// these lists.
        /// </summary>
        private ObservableCollection<NovelSPECTAcqConfigItem> _EnergySessionsSource;
        private ObservableCollection<NovelValue> _CollimatorSource;
        private string energyPreset;


        private string collimatorPreset;
        private bool bIsUseFloodCorr;
        private bool bIsUseEnergyCorr;
        private bool bIsUseLinearCorr;
        private bool bIsUseDecayCorr;
        private bool bIsUseCorCorr;
        private bool bIsUseDeadTimeCorr;

        public string EnergyPreset
        {
            get { return energyPreset; }
            set { energyPreset = value; OnPropertyChanged("EnergyPreset"); }
        }
        public string CollimatorPreset
        {
            get { return collimatorPreset; }
            set { collimatorPreset = value; OnPropertyChanged("CollimatorPreset"); }
        }
        public bool IsUseFloodCorr
        {
            get { return bIsUseFloodCorr; }
            set { bIsUseFloodCorr = value; OnPropertyChanged("IsUseFloodCorr"); }
        }
        public bool IsUseEnergyCorr
        {
            get { return bIsUseEnergyCorr; }
            set { bIsUseEnergyCorr = value; OnPropertyChanged("IsUseEnergyCorr"); }
        }
        public bool IsUseLinearCorr
        {
            get { return bIsUseLinearCorr; }
            set { bIsUseLinearCorr = value; OnPropertyChanged("IsUseLinearCorr"); }
        }
        public bool IsUseDecayCorr
        {
            get { return bIsUseDecayCorr; }
            set { bIsUseDecayCorr = value; OnPropertyChanged("IsUseDecayCorr"); }
        }
        public bool IsUseCorCorr
        {
            get { return bIsUseCorCorr; }
            set { bIsUseCorCorr = value; OnPropertyChanged("IsUseCorCorr"); }
        }
        public bool IsUseDeadTimeCorr
        {
            get { return bIsUseDeadTimeCorr; }
            set { bIsUseDeadTimeCorr = value; OnPropertyChanged("IsUseDeadTimeCorr"); }
        }


        public ObservableCollection<NovelSPECTAcqConfigItem> EnergySessionsSource
        {
            get { return _EnergySessionsSource; }
            set { _EnergySessionsSource = value; OnPropertyChanged("EnergySessionsSource"); }
        }

        public ObservableCollection<NovelValue> CollimatorSource
        {
            get { return _CollimatorSource; }
            set { _CollimatorSource = value; OnPropertyChanged("CollimatorSource"); }
        }

        #endregion

        #region method
        /// <summary>
        /// Fills the caller's record from the current selections and always returns true; ref lets
        /// the caller's variable see the writes even for a value type.
        /// </summary>
        public bool GetParams(ref NovelDetectorImaging detectorImaging)
        {
            detectorImaging.strEnergySession = EnergyPreset;


            detectorImaging.bUseFloodCorr = IsUseFloodCorr;
            detectorImaging.bUseEnergyCorr = IsUseEnergyCorr;
            detectorImaging.bUseLinearCorr = IsUseLinearCorr;
            detectorImaging.bUseDecayCorr = IsUseDecayCorr;
            detectorImaging.bUseCorCorr = IsUseCorCorr;
            detectorImaging.bUseDeadTimeCorr = IsUseDeadTimeCorr;


            // The collimator is stored twice, by name here and by numeric ID below. The ID comes
            // from the first CollimatorSource entry whose Name equals the preset and whose Value
            // is non-empty. If nothing matches, or the Value is not an integer, nCollID keeps what
            // the record already held. Example: preset "A" with Value "3" gives nCollID 3.
            detectorImaging.strCollName = CollimatorPreset;
            foreach (var item in CollimatorSource)
            {
                if (item.Name == CollimatorPreset && !String.IsNullOrEmpty(item.Value))
                {
                    int tmpValue;
                    if (int.TryParse(item.Value, out tmpValue))
                        detectorImaging.nCollID = tmpValue;
                    // Leaves the loop at the first matching entry even if its Value failed to
                    // parse, so later entries with the same name are never tried.
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads a record into the properties, raising one notification per setter. nCollID is not
        /// read, so the collimator is restored by name only. Always returns true.
        /// </summary>
        public bool SetParams(NovelDetectorImaging detectorImaging)
        {
            EnergyPreset = detectorImaging.strEnergySession;
            CollimatorPreset = detectorImaging.strCollName;


            IsUseFloodCorr = detectorImaging.bUseFloodCorr;
            IsUseEnergyCorr = detectorImaging.bUseEnergyCorr;
            IsUseLinearCorr = detectorImaging.bUseLinearCorr;
            IsUseDecayCorr = detectorImaging.bUseDecayCorr;
            IsUseCorCorr = detectorImaging.bUseCorCorr;
            IsUseDeadTimeCorr = detectorImaging.bUseDeadTimeCorr;
            return true;
        }
        #endregion

    }
}
