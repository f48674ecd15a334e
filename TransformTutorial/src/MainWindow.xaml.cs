/*
 * Shows a tutorial window that plays a demo video, displays text chosen by the current culture's
 * LCID, and lets the user switch a toast setting stored through ConfigLib's Config. The
 * constructor fixes the order. DoScale and PrepareText/CheckEnglish set the scale, text and text
 * layout before InitializeComponent. After that the config file is loaded, the handlers are
 * attached, and CheckArabic changes txtGrid, which exists only at that point. Every public size
 * and margin is a base pixel value multiplied by _scale, which is recomputed from the primary
 * screen whenever the display settings change. Playback state is spread over IsPlaying,
 * PressForContinue and the replay icon's visibility, which the media, power, display and mouse
 * handlers read and update.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ConfigLib;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;

namespace TransformTutorial
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Text table keyed by LCID, each list holding four entries in the same order. Key 0 holds
        /// the string IDs, and GetStrings pairs them with another key's entries by index. Any new
        /// language list must keep that order and length.
        /// </summary>
        private Dictionary<int, List<string>> dic = new Dictionary<int, List<string>> {
            {0, new List<string> { "A01", "A02", "A10", "A11"} },
			{1024, new List<string> {"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.", "Close the notification", "Enable the keyboard and restore the settings of touch pad", "Disable the keyboard and touch pad"} },
			{1033, new List<string> {"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.", "Close the notification", "Enable the keyboard and restore the settings of touch pad", "Disable the keyboard and touch pad"} },
			{3081, new List<string> {"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.", "Close the notification", "Enable the keyboard and restore the settings of touch pad", "Disable the keyboard and touch pad"} },
			{4105, new List<string> {"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.", "Close the notification", "Enable the keyboard and restore the settings of touch pad", "Disable the keyboard and touch pad"} },
			{1028, new List<string> {"BRIVERIA FlipLock 能透過感測器辨識筆電的翻轉狀態，當您將筆電翻轉至平板電腦模式時，將會鎖定實體鍵盤與觸控板，以方便您操作觸控式螢幕。反之，翻轉到筆電模式時，實體鍵盤與觸控板、將會重新啟動。", "關閉通知訊息", "啟用鍵盤與回復觸控板原先設定", "停用鍵盤、觸控板"} },
			{3076, new List<string> {"BRIVERIA FlipLock 能透過感測器辨識筆電的翻轉狀態，當您將筆電翻轉至平板電腦模式時，將會鎖定實體鍵盤與觸控板，以方便您操作觸控式螢幕。反之，翻轉到筆電模式時，實體鍵盤與觸控板、將會重新啟動。", "關閉通知訊息", "啟用鍵盤與回復觸控板原先設定", "停用鍵盤、觸控板"} },
			{5124, new List<string> {"BRIVERIA FlipLock 能透過感測器辨識筆電的翻轉狀態，當您將筆電翻轉至平板電腦模式時，將會鎖定實體鍵盤與觸控板，以方便您操作觸控式螢幕。反之，翻轉到筆電模式時，實體鍵盤與觸控板、將會重新啟動。", "關閉通知訊息", "啟用鍵盤與回復觸控板原先設定", "停用鍵盤、觸控板"} },
			{4, new List<string> {"BRIVERIA FlipLock 能通过感测器识别笔记本电脑的翻转状态，当您将笔记本电脑翻转至平板电脑模式时，将会锁定物理键盘与触摸板，以方便您操作触摸式屏幕。反之，翻转至笔记本电脑模式时，物理键盘与触摸板将会重新启动。", "关闭通知信息", "启用键盘并恢复触摸板原有设置", "停用键盘、触摸板"} },
			{2052, new List<string> {"BRIVERIA FlipLock 能通过感测器识别笔记本电脑的翻转状态，当您将笔记本电脑翻转至平板电脑模式时，将会锁定物理键盘与触摸板，以方便您操作触摸式屏幕。反之，翻转至笔记本电脑模式时，物理键盘与触摸板将会重新启动。", "关闭通知信息", "启用键盘并恢复触摸板原有设置", "停用键盘、触摸板"} },
			{1031, new List<string> {"Mit seiner G-Sensor-Technologie erkennt  BRIVERIA FlipLock den Notebook-Modus automatisch. Wenn Sie vom Notebook-Modus zum Tablet-Modus wechseln, werden die physikalische Tastatur und das Touchpad deaktiviert, damit Sie den Touchscreen bequem benutzen können. Während des Notebook-Modus, sind die physikalische Tastatur und das Touchpad wieder freigegeben.", "Schließen Sie die Benachrichtigung", "Aktiviert die Tastatur und stellt die Einstellungen des Touchpads wieder her.", "Deaktiviert die Tastatur und das Touchpad."} },
			{1036, new List<string> {"Grâce à l'accéléromètre intégré, la fonctionnalité BRIVERIA FlipLock modifie automatiquement le mode en fonction de l'orientation de l'écran. Lorsque l'ordinateur bascule en mode tablette, le clavier physique et le pavé tactile sont verrouillés pour vous permettre de profiter pleinement des fonctionnalités tactiles. En mode ordinateur portable, vous pouvez utiliser le clavier physique et le pavé tactile de manière normale.", "Ne plus afficher ce message", "Activer le clavier et le pavé tactile", "Désactiver le clavier et le pavé tactile"} },
			{1040, new List<string> {"Grazie alla tecnologia G-sensor BRIVERIA FlipLock rileva automaticamente la modalità del vostro notebook. Quando passate alla modalità tablet la tastiera fisica e il touchpad verranno disabilitati per permettervi un utilizzo conveniente dello schermo touch. Nella modalità Notebook PC tastiera e touchpad saranno nuovamente disponibili.", "Nascondi la notifica", "Abilita la tastiera e ripristina le impostazioni del touchpad", "Disabilita tastiera e touchpad"} },
			{1041, new List<string> {"内蔵のセンサーがノートパソコンの使用モードを検出し、タブレットPCモードではハードウェアキーボードとタッチパッドが無効になり、快適なタッチ操作を実現します。ノートパソコンモードではハードウェアキーボードとタッチパッドが有効になります。", "トースト通知を閉じる", "キーボードを有効にし、タッチパッドの設定を元に戻します。", "キーボードとタッチパッドを無効にします。"} },
			{1042, new List<string> {"G-센서 기술로 BRIVERIA FlipLock은 노트북 모드를 자동으로 검색합니다. 노트북을 태블릿 PC 모드로 전환하면, 물리적인 키보드와 터치 패드가 비활성화되어 터치 스크린을 편리하게 사용할 수 있습니다. 노트북 모드에서는 물리적인 키보드와 터치 패드가 다시 활성화됩니다.", "알림 닫기", "키보드를 활성화하고 터치 패드 설정을 복원합니다.", "키보드와 터치 패드를 비활성화합니다."} },
			{1046, new List<string> {"Com tecnologia de sensor G, o BRIVERIA FlipLock deteta automaticamente o modo do computador portátil. Quando passar do modo de computador portátil para o modo de tablet, o teclado físico e o touchpad serão desativados para permitir uma utilização mais fácil do ecrã tátil. Quando estiver em modo de computador portátil, o teclado físico e o touchpad são ativados novamente.", "Fechar a notificação", "Ativar o teclado e restaurar as definições do touchpad", "Desativar o teclado e o touchpad"} },
			{2070, new List<string> {"Com tecnologia de sensor G, o BRIVERIA FlipLock deteta automaticamente o modo do computador portátil. Quando passar do modo de computador portátil para o modo de tablet, o teclado físico e o touchpad serão desativados para permitir uma utilização mais fácil do ecrã tátil. Quando estiver em modo de computador portátil, o teclado físico e o touchpad são ativados novamente.", "Fechar a notificação", "Ativar o teclado e restaurar as definições do touchpad", "Desativar o teclado e o touchpad"} },
			{1049, new List<string> {"С помощью гиродатчика BRIVERIA FlipLock автоматически автоматически определяет режим ноутбука. При переключении в режим планшета аппаратная клавиатура и тачпэд отключаются для удобного использования сенсорного экрана. В режиме ноутбука аппаратная клавиатура и тачпэд включаются снова.", "Закрыть уведомление", "Включить клавиатуру и восстановить настройки тачпэда", "Отключить клавиатуру и тачпэд"} },
			{1034, new List<string> {"Con esta tecnología de sensor G, BRIVERIA FlipLock detecta el modo de equipo portátil automáticamente. Cuando cambia el modo de equipo portátil a tableta, el teclado físico y el panel táctil se deshabilitan para que pueda utilizar la pantalla táctil convenientemente. En el modo de equipo portátil, el teclado físico y el panel táctil se vuelven a habilitar.", "Cerrar la notificación", "Habilitar el teclado y restaurar la configuración del panel táctil", "Deshabilitar el teclado y el panel táctil"} },
			{1025, new List<string> {"بفضل تقنية المستشعر G يكشف FlipLock من BRIVERIA وضع الحاسوب المحمول تلقائيًا. عندما تحول من وضع الحاسوب المحمول إلى وضع الحاسوب اللوحي الشخصي, يتم تعطيل لوحة المفاتيح المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس؛ حتى تتمكن من استخدام شاشة اللمس بشكل مريح. وعند التحويل إلى وضع الحاسوب المحمول, يتم تمكين لوحة المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس مرة أخرى. ", "أغلق الإخطار", "تمكين لوحة المفاتيح واستعادة إعدادات مسودة المفاتيح الصغيرة التي تعمل باللمس", "تعطيل لوحة المفاتيح ومسودة المفاتيح الصغيرة التي تعمل باللمس"} },
			{8193, new List<string> {"بفضل تقنية المستشعر G يكشف FlipLock من BRIVERIA وضع الحاسوب المحمول تلقائيًا. عندما تحول من وضع الحاسوب المحمول إلى وضع الحاسوب اللوحي الشخصي, يتم تعطيل لوحة المفاتيح المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس؛ حتى تتمكن من استخدام شاشة اللمس بشكل مريح. وعند التحويل إلى وضع الحاسوب المحمول, يتم تمكين لوحة المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس مرة أخرى. ", "أغلق الإخطار", "تمكين لوحة المفاتيح واستعادة إعدادات مسودة المفاتيح الصغيرة التي تعمل باللمس", "تعطيل لوحة المفاتيح ومسودة المفاتيح الصغيرة التي تعمل باللمس"} },
			{3073, new List<string> {"بفضل تقنية المستشعر G يكشف FlipLock من BRIVERIA وضع الحاسوب المحمول تلقائيًا. عندما تحول من وضع الحاسوب المحمول إلى وضع الحاسوب اللوحي الشخصي, يتم تعطيل لوحة المفاتيح المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس؛ حتى تتمكن من استخدام شاشة اللمس بشكل مريح. وعند التحويل إلى وضع الحاسوب المحمول, يتم تمكين لوحة المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس مرة أخرى. ", "أغلق الإخطار", "تمكين لوحة المفاتيح واستعادة إعدادات مسودة المفاتيح الصغيرة التي تعمل باللمس", "تعطيل لوحة المفاتيح ومسودة المفاتيح الصغيرة التي تعمل باللمس"} }
        };
        /// <summary>
        /// Filled by PrepareText before InitializeComponent runs, from the entries paired with IDs
        /// A01 and A02.
        /// </summary>
        public string MyText1 { get; set; }
        public string MyText2 { get; set; }

        #region UI layout variables
        readonly Thickness _bg2Margin = new Thickness(0, 8, 0, 0);
        readonly Thickness _button1Margin = new Thickness(20, 0, 20, 0);
        /// <summary>
        /// Not readonly, unlike its neighbours, because CheckEnglish replaces it and _text1Width
        /// for the listed LCIDs before the window is built.
        /// </summary>
        Thickness _textBoard1Margin = new Thickness(176, 550, 0, 0);
        int _text1Width = 666;
        readonly Thickness _textBoard2Margin = new Thickness(0, 12, 0, 0);
        readonly Thickness _media1Margin = new Thickness(179, 84, 0, 0);
        readonly Thickness _titleMargin = new Thickness(0, 6, 0, 0);

        /// <summary>
        /// Base layout sizes in pixels at a scale of 1.0. The public properties below multiply them
        /// by _scale.
        /// </summary>
        const int _bg1Width = 1024;
        const int _bg1Height = 695;
        const int _bg2Width = 984;
        const int _bg2Height = 647;
        const int _button1Width = 41;
        const int _button1Height = 23;
        const int _text1FontSize = 14;
        const int _button2Width = 20;
        const int _button2Height = 20;
        const int _media1Width = 666;
        const int _media1Height = 380;
        const int _button3Width = 141;
        const int _button3Height = 141;
        /// <summary>
        /// LCID whose text GetStrings uses when the requested LCID has no entry. CheckEnglish also
        /// tests against it.
        /// </summary>
        private const int _defaultId = 1024;
        /// <summary>
        /// Inverse of the config's ShowToast. It is kept in step by LoadSetting, ToastOn and
        /// ToastOff, and copied back when the window closes.
        /// </summary>
        private bool _toastOff;

        /// <summary>
        /// Multiplier applied to every base size and margin. It is set only through Scale, which
        /// rounds it.
        /// </summary>
        double _scale = 1.0;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The cast truncates. At scale 1.4, 1024 × 1.4 = 1433.6 gives a width of 1433.
        /// </summary>
        public int Bg1Width { get { return (int)(_bg1Width * _scale); } }
        public int Bg1Height { get { return (int)(_bg1Height * _scale); } }
        public int Bg2Width { get { return (int)(_bg2Width * _scale); } }
        public int Bg2Height { get { return (int)(_bg2Height * _scale); } }
        public int Button1Width { get { return (int)(_button1Width * _scale); } }
        public int Button1Height { get { return (int)(_button1Height * _scale); } }
        public int Text1Width { get { return (int)(_text1Width * _scale); } }
        public int Text1FontSize { get { return (int)(_text1FontSize * _scale); } }
        public int Button2Width { get { return (int)(_button2Width * _scale); } }
        public int Button2Height { get { return (int)(_button2Height * _scale); } }
        public int Media1Width { get { return (int)(_media1Width * _scale); } }
        public int Media1Height { get { return (int)(_media1Height * _scale); } }
        public int Button3Width { get { return (int)(_button3Width * _scale); } }
        public int Button3Height { get { return (int)(_button3Height * _scale); } }

        /// <summary>
        /// Each margin property builds a new Thickness with all four sides multiplied by _scale, so
        /// a readonly base value is never changed.
        /// </summary>
        public Thickness Bg2Margin { get { return new Thickness(_scale * _bg2Margin.Left, _scale * _bg2Margin.Top, _scale * _bg2Margin.Right, _scale * _bg2Margin.Bottom); } }
        public Thickness TitleMargin { get { return new Thickness(_scale * _titleMargin.Left, _scale * _titleMargin.Top, _scale * _titleMargin.Right, _scale * _titleMargin.Bottom); } }
        public Thickness Button1Margin { get { return new Thickness(_scale * _button1Margin.Left, _scale * _button1Margin.Top, _scale * _button1Margin.Right, _scale * _button1Margin.Bottom); } }
        public Thickness TextBoard1Margin { get { return new Thickness(_scale * _textBoard1Margin.Left, _scale * _textBoard1Margin.Top, _scale * _textBoard1Margin.Right, _scale * _textBoard1Margin.Bottom); } }
        public Thickness TextBoard2Margin { get { return new Thickness(_scale * _textBoard2Margin.Left, _scale * _textBoard2Margin.Top, _scale * _textBoard2Margin.Right, _scale * _textBoard2Margin.Bottom); } }
        public Thickness Media1Margin { get { return new Thickness(_scale * _media1Margin.Left, _scale * _media1Margin.Top, _scale * _media1Margin.Right, _scale * _media1Margin.Bottom); } }

        /// <summary>
        /// Setting this refreshes every derived size, because each one is computed from _scale when
        /// read.
        /// </summary>
        public double Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;

                // for bug fix
                if (_scale != 1)
                {
                    // Values other than 1 are truncated down to a multiple of 0.05. For example,
                    // 1080 / 768 = 1.40625, times 20 is 28.125, cast to 28, divided by 20 gives
                    // 1.4.
                    _scale *= 20;
                    _scale = (int)_scale;
                    _scale /= 20;
                }

                // Raises PropertyChanged so bound sizes and margins can be re-read. Nothing
                // happens when no handler is attached yet, as during the first DoScale in the
                // constructor.
                NotifyPropertyChanged("");
            }
        }
        #endregion


        /// <summary>
        /// Shared by the myCheck, myUncheck and iconReplay handlers. It is true only between a left
        /// press on one of them and the matching release, and leaving the element clears it. A
        /// release acts only after a press.
        /// </summary>
        private bool _press;
        /// <summary>
        /// Created in LoadSetting. ToastOn and ToastOff write ShowToast and save it. Closing only
        /// assigns ShowToast.
        /// </summary>
        private ConfigLib.Config _transformConfig;
        /// <summary>
        /// Guard used by MediaPlay and MediaPause so that Play or Pause is issued only when the
        /// state actually changes.
        /// </summary>
        public bool IsPlaying { get; set; }
        /// <summary>
        /// True when playback was paused by a suspend, so the replay icon resumes playback instead
        /// of restarting it. MediaEnded and a replay click clear it.
        /// </summary>
        public bool PressForContinue { get; set; }
        /// <summary>
        /// LCID of the current culture, set in PrepareText. CheckEnglish and CheckArabic read it,
        /// so both must run after PrepareText.
        /// </summary>
        private int _lId;

        /// <summary>
        /// The relative order below matters. The scale and texts must exist before the XAML is
        /// loaded, and the named elements exist only after InitializeComponent.
        /// </summary>
        public MainWindow()
        {
            PressForContinue = false;

            DoScale(); // for FHD and WXGA
            // PrepareText sets _lId, which CheckEnglish then tests to widen the text area.
            PrepareText();
            CheckEnglish(); // for English truncated issue
            // Loads the XAML and assigns the named elements such as myMedia and iconReplay that
            // the later lines use.
            InitializeComponent();
            // Empty when no command-line path is given, in which case LoadSetting calls the
            // parameterless LoadFromFile.
            string path = CheckArgs();
            LoadSetting(path);
            myMedia.MediaEnded += myMedia_MediaEnded;
            MouseMove += MainWindow_MouseMove;
            Closing += MainWindow_Closing;
            StateChanged += MainWindow_StateChanged;
            // Runs after InitializeComponent because txtGrid is null before then.
            CheckArabic(); // for Arabic RTL issue

            // add event handlers for reacting when display resolution changes
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            // The Changing and Changed handlers form a pair: the first pauses playback, the second
            // rescales, recenters and resumes it.
            SystemEvents.DisplaySettingsChanging += SystemEvents_DisplaySettingsChanging;

            // add event handlers for reacting suspend/resume event
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

            // auto centerize
            SourceInitialized += MainWindow_SourceInitialized;
        }

        /// <summary>
        /// Centres the window and starts the video from a path relative to the working directory.
        /// IsPlaying is reset first so MediaPlay actually calls Play. Errors here are ignored and
        /// leave the window without playback.
        /// </summary>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            DoCenter();

            IsPlaying = false;
            try
            {
                myMedia.Source = new Uri(@"demo.mp4", UriKind.Relative);
                MediaPlay();
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Pauses only while the replay icon is hidden, which means a video is in progress rather
        /// than ended or waiting to resume.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanging(object sender, EventArgs e)
        {
            try
            {
                if (iconReplay.Visibility != Visibility.Visible)
                {
                    MediaPause();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Recomputes _scale for the new screen size, then centres the window with its updated
        /// size.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // do transform
            DoScale();

            // Centring follows DoScale so it uses the window size after rescaling.
            DoCenter();

            try
            {
                if (iconReplay.Visibility != Visibility.Visible)
                {
                    MediaPlay();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// On suspend a playing video is paused and marked for continuation. On resume the replay
        /// icon is shown so the user continues by clicking it.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            try
            {
                switch (e.Mode)
                {
                    case PowerModes.Resume:
                        // Only a video paused by a suspend gets the icon. After a finished video
                        // the icon is already visible.
                        if (iconReplay.Visibility != Visibility.Visible && PressForContinue)
                        {
                            iconReplay.Visibility = Visibility.Visible;
                        }
                        break;
                    case PowerModes.Suspend:
                        // A visible icon means nothing is playing, so there is nothing to pause or
                        // mark.
                        if (iconReplay.Visibility != Visibility.Visible)
                        {
                            MediaPause();
                            PressForContinue = true;
                        }
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// For the listed LCIDs, widens the text block from 666 to 700 and raises its top margin
        /// from 550 to 540 before scaling. With _lId still 0 it would change nothing.
        /// </summary>
        private void CheckEnglish()
        {
            if (_lId == _defaultId || _lId == 1033 || _lId == 3081 || _lId == 4105
                || _lId == 1031
                || _lId == 1036
                || _lId == 1040
                || _lId == 1046
                || _lId == 2070
                || _lId == 1034
                )
            {
                _text1Width = 700;
                _textBoard1Margin = new Thickness(_textBoard1Margin.Left, 540, 0, 0);
            }
        }

        /// <summary>
        /// Lays txtGrid out right to left for the three listed LCIDs. Failures are swallowed.
        /// </summary>
        private void CheckArabic()
        {
            try
            {
                if (_lId == 1025 || _lId == 8193 || _lId == 3073)
                {
                    txtGrid.FlowDirection = FlowDirection.RightToLeft;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Portrait screens scale by width against 1024, others by height against 768. For example,
        /// 1366×768 gives exactly 1.0, and 1920×1080 gives 1.40625, which Scale rounds to 1.4.
        /// </summary>
        private void DoScale()
        {
            try
            {
                double wr = SystemParameters.PrimaryScreenWidth;
                double hr = SystemParameters.PrimaryScreenHeight;

                if (wr < hr)
                {
                    Scale = wr / 1024;
                }
                else
                {
                    Scale = hr / 768;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Centres the window on the primary screen and lifts it 20 pixels when there is room
        /// above. For example, with a screen height of 1080 and a window height of 973, Top = 540 −
        /// 486.5 = 53.5, then 33.5.
        /// </summary>
        private void DoCenter()
        {
            try
            {
                double wr = SystemParameters.PrimaryScreenWidth;
                double hr = SystemParameters.PrimaryScreenHeight;
                Left = (wr / 2) - (Width / 2);
                double tmpTop = (hr / 2) - (Height / 2);
                // The lift is skipped when the centred top is 20 or less, so a window about as
                // tall as the screen is not pushed above it.
                if (tmpTop > 20)
                {
                    tmpTop -= 20;
                }
                Top = tmpTop;
            }
            catch (Exception)
            {

            }
        }

        private void ScaleLength(ref int arg1, double scale)
        {
            arg1 = (int)(arg1 * scale);
        }

        private void ScaleMargin(ref Thickness arg1, double scale)
        {
            double l = arg1.Left * scale;
            double t = arg1.Top * scale;
            double b = arg1.Bottom * scale;
            double r = arg1.Right * scale;
            arg1 = new Thickness(l, t, r, b);
        }

        /// <summary>
        /// Shows the replay icon so the next click restarts from the beginning, because
        /// PressForContinue is cleared.
        /// </summary>
        private void myMedia_MediaEnded(object sender, RoutedEventArgs e)
        {
            PressForContinue = false;
            iconReplay.Visibility = Visibility.Visible;
            IsPlaying = false;
        }

        /// <summary>
        /// Undoes any maximize at once, so the window keeps its scaled size.
        /// </summary>
        private void MainWindow_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Maximized)
                WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Returns the first command-line argument as the settings path, or an empty string when
        /// there is none. Index 0 of GetCommandLineArgs is the program itself.
        /// </summary>
        private string CheckArgs()
        {
            try
            {
                string[] cmds = Environment.GetCommandLineArgs();
                if (cmds.Length > 1)
                {
                    return cmds[1];
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Copies the toast choice into the config object as the window closes. A null config is
        /// caught.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                _transformConfig.ShowToast = !_toastOff;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads settings and then applies them through ToastOn or ToastOff, which also set the
        /// check images and save the config again. If loading throws, the images keep their XAML
        /// state.
        /// </summary>
        private void LoadSetting(string settingPath)
        {
            try
            {
                _transformConfig = new Config();
                if (string.IsNullOrEmpty(settingPath))
                {
                    _transformConfig.LoadFromFile();
                }
                else
                {
                    _transformConfig.LoadFromFile(settingPath);
                }

                // The stored ShowToast is the inverse of _toastOff.
                _toastOff = !_transformConfig.ShowToast;

                if (_toastOff)
                    ToastOff();
                else
                    ToastOn();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds an ID-to-text map for the LCID, using _defaultId's list when the LCID is missing.
        /// For example, an unknown LCID yields A01, A02, A10 and A11 mapped to the four texts under
        /// 1024. Any failure returns whatever was added so far.
        /// </summary>
        public Dictionary<string, string> GetStrings(int languageId)
        {
            Dictionary<string, string> dicResult = new Dictionary<string, string>();

            try
            {
                List<string> valueList;
                // The fallback also keeps valueList from staying null for unknown languages.
                if (!dic.TryGetValue(languageId, out valueList))
                {
                    dic.TryGetValue(_defaultId, out valueList);
                }
                List<string> idList;
                // IDs come from key 0 and are matched to values by position. A failed Add for one
                // index, such as a missing or duplicate ID, is skipped and the loop continues.
                dic.TryGetValue(0, out idList);
                for (int i = 0; i < valueList.Count; i++)
                {
                    try
                    {
                        dicResult.Add(idList[i], valueList[i]);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
            return dicResult;
        }

        /// <summary>
        /// Reads the current thread culture's LCID and copies the A01 and A02 texts into MyText1
        /// and MyText2. Missing IDs leave those properties unset.
        /// </summary>
        private void PrepareText()
        {
            try
            {
                _lId = Thread.CurrentThread.CurrentCulture.LCID;
                Dictionary<string, string> strings = GetStrings(_lId);
                string result;
                if (strings.TryGetValue("A01", out result))
                {
                    MyText1 = result;
                }
                if (strings.TryGetValue("A02", out result))
                {
                    MyText2 = result;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Lets the borderless-style window be dragged from anywhere while the left button is held.
        /// </summary>
        private void MainWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies nothing. It raises the event on the current handler list, if any.
        /// </summary>
        protected void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Press and release on myCheck turns toasts on, making myUncheck visible instead.
        /// </summary>
        private void myCheck_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            _press = true;
        }

        /// <summary>
        /// Acts only on a release that follows a press on the same element, since leaving the
        /// element clears _press.
        /// </summary>
        private void myCheck_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (_press)
            {
                ToastOn();
            }
            _press = false;
        }

        private void myCheck_MouseLeave_1(object sender, MouseEventArgs e)
        {
            _press = false;
        }

        private void myUncheck_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            _press = true;
        }

        private void myUncheck_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (_press)
            {
                ToastOff();
            }
            _press = false;
        }

        private void myUncheck_MouseLeave_1(object sender, MouseEventArgs e)
        {
            _press = false;
        }

        /// <summary>
        /// myUncheck visible means toasts are on, and clicking it calls ToastOff. Every call saves
        /// the config file immediately.
        /// </summary>
        private void ToastOn()
        {
            try
            {
                myCheck.Visibility = Visibility.Hidden;
                myUncheck.Visibility = Visibility.Visible;
                _toastOff = false;
                // Keeps the config value the inverse of _toastOff before saving.
                _transformConfig.ShowToast = !_toastOff;
                _transformConfig.SaveToFile();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Mirror of ToastOn: myCheck becomes the visible image, and clicking it turns toasts back
        /// on.
        /// </summary>
        private void ToastOff()
        {
            try
            {
                myUncheck.Visibility = Visibility.Hidden;
                myCheck.Visibility = Visibility.Visible;
                _toastOff = true;
                _transformConfig.ShowToast = !_toastOff;
                _transformConfig.SaveToFile();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The replay icon uses the same press-then-release rule as the check images.
        /// </summary>
        private void iconReplay_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            _press = true;
        }

        private void iconReplay_MouseLeave_1(object sender, MouseEventArgs e)
        {
            _press = false;
        }

        /// <summary>
        /// Hides the icon, then either resumes a video paused by a suspend or restarts the finished
        /// video from the beginning.
        /// </summary>
        private void iconReplay_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (_press)
            {
                try
                {
                    iconReplay.Visibility = Visibility.Hidden;
                    // True only after a suspend paused playback midway. Resuming continues from
                    // the paused position.
                    if (PressForContinue)
                    {
                        PressForContinue = false;
                        MediaPlay();
                    }
                    else
                    {
                        MediaPause();
                        // Clearing and then resetting Source makes the element reload the file
                        // before seeking to zero and playing.
                        myMedia.Source = null;
                        myMedia.Source = new Uri(@"demo.mp4", UriKind.Relative);
                        myMedia.Position = TimeSpan.Zero;
                        MediaPlay();
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the other handlers, this one reports errors in a message box instead
                    // of ignoring them.
                    MessageBox.Show(ex.ToString());
                }
            }
            _press = false;
        }

        /// <summary>
        /// Calls Play only when IsPlaying is false, so repeated calls from display and power events
        /// do not restart anything.
        /// </summary>
        private void MediaPlay()
        {
            try
            {
                if (!IsPlaying)
                {
                    IsPlaying = true;
                    myMedia.Play();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Calls Pause only when IsPlaying is true. MediaPlay and MediaPause together keep
        /// IsPlaying matching the last command sent to myMedia.
        /// </summary>
        private void MediaPause()
        {
            try
            {
                if (IsPlaying)
                {
                    IsPlaying = false;
                    myMedia.Pause();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
