/*
 * Base for the models and view models: OnPropertyChanged raises PropertyChanged with the given
 * name and does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace NovelSPECTAcqParamControl.MainParamCtrls.ViewModels
{
    /// <summary>
    /// 模型和视图模型的基类，属性改变时通知界面
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 值改变事件.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性改变
        /// </summary>
        protected void OnPropertyChanged(string strPropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
