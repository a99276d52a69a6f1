/*
 * Backs the patient-position panel: posture and orientation, detector mode, table settings, bed
 * count and the scan start and end positions along the table. Choosing a probe mode rebuilds the
 * list of allowed postures. Choosing a posture or detector mode rebuilds the list of allowed
 * orientations, both from NovelSPECTAcqConfig. Start position, bed number, overlap and the
 * detector field-of-view width determine the end position through CalcTablePosition. The start is
 * clamped to a range that widens when scanning on the extender. SetParams and GetParams copy the
 * settings to and from a NovelScanLocationParam record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using NovelMedicalPlatformConfigNS;
using NovelSPECTAcqDefine;
using NovelSPECTAcqParamControl.MainParamCtrls.ViewModels;
using NovelSPECTViewControl;

namespace NovelSPECTAcqParamControl.MainParamCtrls.Models
{
    public class AcqPositionModel : BaseViewModel, NovelSPECTSideViewControlEventHandler
    {
        #region viewModle

        private string patientPositionType;
        /// <summary>
        /// 当前患者体位
        /// </summary>
        public string PatientPositionType
        {
            get { return patientPositionType; }
            // The posture is held as the numeric value of NovelPatientPositionType in text form
            // and must parse as an integer, since each assignment rebuilds the orientation list
            // with it and the current DetectorMode.
            set
            {
                patientPositionType = value;
                OnPropertyChanged("PatientPositionType");
                UpdateOrientationsDataSource(Convert.ToInt32(patientPositionType), DetectorMode);
            }
        }   
        /// <summary>
        /// 患者方向数据源
        /// </summary>
        private ObservableCollection<NovelSPECTAcqConfigItem> _PatientOrientationsDataSource;
        public ObservableCollection<NovelSPECTAcqConfigItem> PatientOrientationsDataSource
        {
            get { return _PatientOrientationsDataSource; }
            set
            {
                _PatientOrientationsDataSource = value;
                OnPropertyChanged("PatientOrientationsDataSource");
            }
        }

        private ObservableCollection<NovelSPECTAcqConfigItem> _PatientPositionsDataSource;
        /// <summary>
        /// 当前病人probe数据源
        /// </summary>
        public ObservableCollection<NovelSPECTAcqConfigItem> PatientPositionsDataSource
        {
            get { return _PatientPositionsDataSource; }
            set
            {
                _PatientPositionsDataSource = value;
                OnPropertyChanged("PatientPositionsDataSource");
            }
        }
        private string patientOrientationType;
        /// <summary>
        /// 患者方向
        /// </summary>
        public string PatientOrientationType
        {
            get { return patientOrientationType; }
            set
            {
                patientOrientationType = value;
                OnPropertyChanged("PatientOrientationType");
            }
        }
        private NovelScanLocationParam.GantryDetectorMode detectorMode;
        /// <summary>
        /// 探头模式
        /// </summary>
        public NovelScanLocationParam.GantryDetectorMode DetectorMode
        {
            get { return detectorMode; }
            // Changing the detector mode also refreshes the allowed orientations for the current
            // posture.
            set
            {
                detectorMode = value;
                OnPropertyChanged("DetectorMode");
                UpdateOrientationsDataSource(Convert.ToInt32(patientPositionType), DetectorMode);

            }
        }

        private ObservableCollection<NovelValue> _ProbeModeDataSource;
        /// <summary>
        /// 探头模式数据源
        /// </summary>
        public ObservableCollection<NovelValue> ProbeModeDataSource
        {
            get { return _ProbeModeDataSource; }
            set { _ProbeModeDataSource = value; OnPropertyChanged("ProbeModeDataSource"); }
        }
        private string _ProbeModeType;
        /// <summary>
        /// 探头模式值
        /// </summary>
        public string ProbeModeType
        {
            get { return _ProbeModeType; }
            // Probe mode text is the integer of a GantryDetectorMode; each assignment reloads the
            // posture list for that mode.
            set { _ProbeModeType = value;
                OnPropertyChanged("ProbeModeType");
                UpdatePositionsDataSource(Convert.ToInt32(ProbeModeType), (NovelScanLocationParam.GantryDetectorMode)Convert.ToInt32(ProbeModeType));
            }
        }
        private bool isContourTracing;
        /// <summary>
        /// 仿型扫描
        /// </summary>
        public bool IsContourTracing
        {
            get { return isContourTracing; }
            set { isContourTracing = value; OnPropertyChanged("IsContourTracing"); }
        }
        private double tablePosition;
        /// <summary>
        /// 病床位置
        /// </summary>
        public double TablePosition
        {
            get { return tablePosition; }
            set { tablePosition = value; OnPropertyChanged("TablePosition"); }
        }
        private double tableHeight =100;
        /// <summary>
        /// 床台高度
        /// </summary>
        public double TableHeight
        {
            get { return tableHeight; }
            set { tableHeight = value; OnPropertyChanged("TableHeight"); }
        }
        private string strScanPart;
        /// <summary>
        /// 扫描部位
        /// </summary>
        public string ScanPart
        {
            get { return strScanPart; }
            set { strScanPart = value; OnPropertyChanged("ScanPart"); }
        }
        private Visibility contourTracingVisibility;
        /// <summary>
        /// 仿型可见性
        /// </summary>
        public Visibility ContourTracingVisibility
        {
            get { return contourTracingVisibility; }
            set { contourTracingVisibility = value; OnPropertyChanged("ContourTracingVisibility"); }
        }
        public List<NovelValue> StartingAngleSource { get; set; } = new List<NovelValue>();
       
        /// <summary>
        /// 起始病床位置
        /// </summary>
        private string startTablePosition;
        public string StartTablePosition
        {
            get { return startTablePosition; }
            set
            {
                // GetNumValue cuts the stored text to one decimal place, so "12.34" is kept as
                // "12.3".
                startTablePosition = GetNumValue(value);
                OnPropertyChanged("StartTablePosition");
            }
        }
        private string endTablePosition;
        /// <summary>
        /// 结束病床位置
        /// </summary>
        public string EndTablePosition
        {
            get { return endTablePosition; }
            set
            {
                endTablePosition = GetNumValue( value.ToString());
                OnPropertyChanged("EndTablePosition");
            }
        }
        /// <summary>
        /// Truncates, without rounding, to num digits after the last dot. Example with num 1:
        /// "7.89" has its dot at index 1, so endIndex is 3 and the result is "7.8". Text ending in
        /// a dot, such as "7.", is returned as is so the next digit can still be typed. Null or
        /// empty input returns null.
        /// </summary>
        private string GetNumValue(string value,int num=1)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            string tmpValue = value;
            //小数
            if (tmpValue.Contains(".") && !tmpValue.EndsWith("."))
            {
                int dotIndex = tmpValue.LastIndexOf('.');
                int endIndex = dotIndex + 1 + num;
                if (endIndex > tmpValue.Length)
                    endIndex = tmpValue.Length;
                tmpValue = value.Substring(0, endIndex);
            }
            return tmpValue;

        }
        private int scanDirection;
        /// <summary>
        /// 扫描方向
        /// </summary>
        public int ScanDirection
        {
            get { return scanDirection; }
            set { scanDirection = value; OnPropertyChanged("ScanDirection"); }
        }
        private int overlappingRange;
        /// <summary>
        /// 重叠区域
        /// </summary>
        public int OverlappingRange
        {
            get { return overlappingRange; }
            set { overlappingRange = value; OnPropertyChanged("OverlappingRange"); }
        }
        private int bedNumber = 1;
        /// <summary>
        /// 扫描床数
        /// </summary>
        public int BedNumber
        {
            get { return bedNumber; }
            // The bed count is kept at 1 or more; 0 or a negative value becomes 1, so the scan
            // length always covers at least one detector width.
            set
            {
               
                bedNumber = value;
                bedNumber = Math.Max(bedNumber, 1);
               
                OnPropertyChanged("BedNumber");
            }
        }
        private bool bIsScanOnExtenderEnable;
        /// <summary>
        /// 是否延长臂扫描
        /// </summary>
        public bool IsScanOnExtenderEnable
        {
            get { return bIsScanOnExtenderEnable; }
            set
            {
                // Turning extender scanning on or off recomputes the allowed start range and then
                // runs the registered callback.
                bIsScanOnExtenderEnable = value;
                OnPropertyChanged("IsScanOnExtenderEnable");
                ScanOnExtenderChanged();
            }
        }

        private Visibility scanlocationVisibility;
        public Visibility ScanlocationVisibility
        {
            get { return scanlocationVisibility; }
            set { scanlocationVisibility = value; OnPropertyChanged("ScanlocationVisibility"); }
        }
        /// <summary>
        /// R1 位置
        /// </summary>
        private double r1;
        public double R1
        {
            get { return r1; }
            set { r1 = value; OnPropertyChanged("R1"); }
        }
        private double x1;
        /// <summary>
        /// X1位置
        /// </summary>
        public double X1
        {
            get { return x1; }
            set { x1 = value; OnPropertyChanged("X1"); }
        }
        /// <summary>
        /// Y1位置
        /// </summary>
        private double y1;
        public double Y1
        {
            get { return y1; }
            set { y1 = value; OnPropertyChanged("Y1"); }
        }

        private double x2;
        /// <summary>
        /// X2位置
        /// </summary>
        public double X2
        {
            get { return x2; }
            set { x2 = value; OnPropertyChanged("X2"); }
        }
        private double r2;
        /// <summary>
        /// R2位置
        /// </summary>
        public double R2
        {
            get { return r2; }
            set { r2 = value; OnPropertyChanged("R2"); }
        }
        private double y2;
        /// <summary>
        /// Y2位置
        /// </summary>
        public double Y2
        {
            get { return y2; }
            set { y2 = value; OnPropertyChanged("Y2"); }
        }
        private double a1;
        /// <summary>
        /// A1位置
        /// </summary>
        public double A1
        {
            get { return a1; }
            set { a1 = value; OnPropertyChanged("A1"); }
        }
        private double a2;
        /// <summary>
        /// A2位置
        /// </summary>
        public double A2
        {
            get { return a2; }
            set { a2 = value; OnPropertyChanged("A2"); }
        }
        private double scanPositionMin;
        /// <summary>
        /// 扫描范围最小位置
        /// </summary>
        public double ScanPositionMin
        {
            get { return scanPositionMin; }
            set { scanPositionMin = value; OnPropertyChanged("ScanPositionMin"); }
        }
        private double scanPositionMax;
        /// <summary>
        /// 扫描范围最大位置
        /// </summary>
        public double ScanPositionMax
        {
            get { return scanPositionMax; }
            set { scanPositionMax = value; OnPropertyChanged("ScanPositionMax"); }
        }
        /// <summary>
        /// 探头视野宽度
        /// </summary>
        public double DetectorWith
        {
            // Read-only field-of-view width from configuration; it is the length one bed covers in
            // the scan length formula.
            get { return fieldOfViewDimensions; }
        }
        
        private double dStartingAngle;
        /// <summary>
        /// 起始角
        /// </summary>
        public double StartingAngle
        {
            get { return dStartingAngle; }
            set { dStartingAngle = value; OnPropertyChanged("StartingAngle"); }
        }

        #endregion

        #region variables
        /// <summary>
        /// Collections the item lists are filled into; the public data-source properties are
        /// pointed at these same instances after each rebuild.
        /// </summary>
        private ObservableCollection<NovelSPECTAcqConfigItem> patientPositionsDataSource { get; set; } = new ObservableCollection<NovelSPECTAcqConfigItem>();
        private ObservableCollection<NovelSPECTAcqConfigItem> patientOrientationsDataSource { get; set; } = new ObservableCollection<NovelSPECTAcqConfigItem>();

        public Action<AcqPositionModel> PositionAction;
        #endregion

        #region method

        /// <summary>
        /// Both configuration values are divided by 10 when the object is created, putting them in
        /// the units used for the table positions.
        /// </summary>
        private double fieldOfViewDimensions = Convert.ToDouble(NovelMedicalPlatformConfig.Instance().GetAttributeValue("SystemConfig\\ScanConfig\\FieldOfViewDimensions","Height"))/10;

        private double SPECTBedMoveOffset = NovelMedicalPlatformConfig.Instance().GetConfigValueDouble("SystemConfig\\ScanConfig\\SPECTBedMoveOffset") / 10;
        /// <summary>
        /// Copies the panel's values into the record and always returns true. Detector mode is
        /// written only when ProbeModeDataSource has an entry whose Value equals ProbeModeType and
        /// parses as an integer; otherwise the record keeps its previous mode.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationParam)
        {
           
            locationParam.nTableTraverse = TablePosition;
            locationParam.dStartingAngle = StartingAngle;
            if (ProbeModeDataSource!=null&& ProbeModeDataSource.Count>0)
            {
                foreach (var item in ProbeModeDataSource)
                {
                    if (item.Value== ProbeModeType)
                    {
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            int tmpValue;
                            if (int.TryParse(item.Value, out tmpValue))
                                locationParam.eDetectorMode = (NovelScanLocationParam.GantryDetectorMode)tmpValue;
                            break;
                        }
                    }
                }
            }
            // Orientation and posture are converted from their numeric text only when set; a null
            // leaves the record's value unchanged.
            if (PatientOrientationType!=null)
            {
                locationParam.ePatientOrienType = (NovelScanLocationParam.NovelPatientOrientationType)Convert.ToInt32(PatientOrientationType);
            }
            if (PatientPositionType!=null)
            {
                locationParam.ePatientPosType = (NovelScanLocationParam.NovelPatientPositionType)Convert.ToInt32(PatientPositionType);
            }
            // Contour tracing is sent only while its control is visible; a hidden control always
            // sends false whatever IsContourTracing holds.
            if (ContourTracingVisibility == Visibility.Visible)
                locationParam.bBodyContour = IsContourTracing;
            else
                locationParam.bBodyContour = false;
            locationParam.bScanOnExtender = IsScanOnExtenderEnable;
            return true;
        }
        /// <summary>
        /// Order matters. ProbeModeType first rebuilds the posture list, then PatientPositionType
        /// rebuilds the orientation list, and only then is the orientation assigned, so it is
        /// chosen among the right items. That rebuild uses the DetectorMode already held, since
        /// this method does not set it. IsScanOnExtenderEnable comes last, updating the scan range
        /// and firing the extender callback. Always returns true.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationParam)
        {
           
               StartingAngle = locationParam.dStartingAngle;
            
            TablePosition = locationParam.nTableTraverse;
            ProbeModeType = ((int)locationParam.eDetectorMode).ToString();
            PatientPositionType = Convert.ToInt32(locationParam.ePatientPosType).ToString();
            PatientOrientationType = Convert.ToInt32(locationParam.ePatientOrienType).ToString(); 
            IsContourTracing = locationParam.bBodyContour;
            // When the record asks for the default acquisition height, nDefaultTableHeight is
            // shown instead of nTableHeight.
            TableHeight = locationParam.bDefaultAcqTableHeight ? locationParam.nDefaultTableHeight : locationParam.nTableHeight;
            IsScanOnExtenderEnable = locationParam.bScanOnExtender;
            return true;
        }
        public void SetParams(NovelGeneralScanParam param)
        {
            ScanPart = param.strBodyPart;
        }
        /// <summary>
        /// 更新患者体位数据源
        /// </summary>
        /// <param name="ProbeMode">探头方式</param>
        /// <param name="detectorMode"></param>
        private void UpdatePositionsDataSource(int ProbeMode, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            // Always queries postures for a static scan; a null result leaves the current list
            // untouched.
            NovelSPECTAcqConfigItem[] caFilterConfigItems = NovelSPECTAcqConfig.Instance.GetPatientPositions(NovelScanType.Static,(NovelScanLocationParam.GantryDetectorMode)ProbeMode);
            if (caFilterConfigItems != null)
            {
                if (PatientPositionsDataSource != null)
                {
                    // Clears whatever collection the property currently holds before the new items
                    // are added.
                    PatientPositionsDataSource.Clear();
                }
                foreach (var item in caFilterConfigItems)
                {
                    patientPositionsDataSource.Add(item);
                    // Reassigning the property raises a change notification so bindings pick up
                    // the rebuilt list.
                    PatientPositionsDataSource = patientPositionsDataSource;
                }
            }
        }
        /// <summary>
        /// 更新患者方向数据源
        /// </summary>
        /// <param name="positonID">体位方向</param>
        /// <param name="detectorMode">探头方式</param>
        private void UpdateOrientationsDataSource(int positonID, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            // The selected orientation is saved before the list is rebuilt and written back
            // afterwards, raising its change notification again once the new items are in place.
            string tmpOrientationType = PatientOrientationType;
            NovelSPECTAcqConfigItem[] caFilterConfigItems = NovelSPECTAcqConfig.Instance.GetPatientOrientations((NovelScanLocationParam.NovelPatientPositionType)positonID, detectorMode);
            if (caFilterConfigItems != null)
            {
                if (PatientOrientationsDataSource != null)
                {
                    PatientOrientationsDataSource.Clear();
                }

                foreach (var item in caFilterConfigItems)
                {
                    patientOrientationsDataSource.Add(item);
                    PatientOrientationsDataSource = patientOrientationsDataSource;
                }
            }
            PatientOrientationType = tmpOrientationType;
        }


        /// <summary>
        /// Single callback set through OnScanExtenderChanged; a later registration replaces the
        /// earlier one.
        /// </summary>
        private Action ScanOnExtender;


        public void OnScanExtenderChanged(Action action)
        {
            ScanOnExtender = action;
        }
        private void ScanOnExtenderChanged()
        {
            // With the extender, the start may go below zero by the bed move offset plus one
            // detector width, and the maximum stays 200 in both cases. Example: an offset of 5 and
            // a width of 40 give a range of -45 to 200.
            if (IsScanOnExtenderEnable)
            {
                ScanPositionMin = -(SPECTBedMoveOffset + DetectorWith);
                ScanPositionMax = 200;
            }
            else
            {
                ScanPositionMin = 0;
                ScanPositionMax = 200;
            }
            ScanOnExtender?.Invoke();
        }
        /// <summary>
        /// 改变扫描起始位置
        /// </summary>
        /// <param name="startPosition"></param>
        public void OnScanStartPositionChanged(double startPosition)
        {
            // The incoming position is divided by 10 and formatted with two decimals, then the
            // setter truncates it to one decimal: 1234.5 becomes "123.45" and is stored as
            // "123.4". The end position is recomputed right away.
            StartTablePosition = (startPosition / 10).ToString("F2");

            CalcTablePosition();
        }
        /// <summary>
        /// 改变扫描结束位置
        /// </summary>
        /// <param name="endPosition"></param>
        public void OnScanEndPositionChanged(double endPosition)
        {
            // Only stores the divided value; unlike the start handler it triggers no clamping or
            // recalculation.
            EndTablePosition = (endPosition / 10).ToString();
        }
        /// <summary>
        /// 计算病人位置
        /// </summary>
        public void CalcTablePosition()
        {
            // Nothing is computed while the start text is empty or holds only a minus sign, as it
            // does while a negative number is being typed.
            if (string.IsNullOrEmpty(StartTablePosition)
                || ((StartTablePosition).Contains("-") && (StartTablePosition).Length <= 1))
                return;

            if (!IsScanOnExtenderEnable)
            {
                // Without the extender negative starts are not allowed, so the minus sign is
                // stripped: "-12" becomes " 12" and then "12".
                if (!string.IsNullOrEmpty(StartTablePosition) && StartTablePosition.StartsWith("-"))
                {
                    StartTablePosition = StartTablePosition.Replace('-', ' ').Trim();
                }             

            }
            // Clamping runs first and writes the corrected start back, so the end position below
            // is computed from the clamped value.
            ValidateStartPosition(StartTablePosition);
            // 单位cm. One bed covers exactly one detector width, in the scan direction.
            if (ScanDirection.Equals(0))
                EndTablePosition = (Convert.ToDouble(StartTablePosition) + (Convert.ToDouble(BedNumber) *
                      DetectorWith - (Convert.ToDouble(BedNumber) - 1) * OverlappingRange)).ToString();
            else
                EndTablePosition = (Convert.ToDouble(StartTablePosition) - (Convert.ToDouble(BedNumber) *
                       DetectorWith - (Convert.ToDouble(BedNumber) - 1) * OverlappingRange)).ToString();
        }

        /// <summary>
        /// Clamps the start so the whole scan stays in range, using length L = beds × detector
        /// width − (beds − 1) × overlap, and writes the result back to StartTablePosition.
        /// Direction 0 keeps the start between the minimum and 200 − L; any other direction keeps
        /// it between minimum + L and 200. Example: 3 beds, width 40 and overlap 5 give L = 110.
        /// Without the extender the start is then limited to 0..90 for direction 0, and the end
        /// becomes start + 110.
        /// </summary>
        private void ValidateStartPosition(string positon)
        {
            // A minus sign anywhere in the current start text is moved to the front, so "5-"
            // becomes "-5".
            if (positon.Contains("-"))
            {
                StartTablePosition = "-" + StartTablePosition.Replace("-", " ").Trim();                
            }
            var start = Convert.ToDouble(positon);
            double minscanpos = 0;
            double maxscanpos = 200;
            if (IsScanOnExtenderEnable)
                minscanpos = -(SPECTBedMoveOffset + DetectorWith);

            double allbencscanlength = Convert.ToDouble(this.BedNumber) * DetectorWith -
                                    (Convert.ToDouble(this.BedNumber) - 1) * this.OverlappingRange;

            if (ScanDirection == 0)
            {
                start = Math.Max(start, minscanpos);
                start = Math.Min(start, maxscanpos - allbencscanlength);
            }
            else
            {
                start = Math.Max(start, minscanpos + allbencscanlength);
                start = Math.Min(start, maxscanpos);
            }

            // The setter truncates the clamped number to one decimal place.
            StartTablePosition = start.ToString();
        }
        #endregion
    }
}
