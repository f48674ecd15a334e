/*
 * Shows one Windows toast notification saying the keyboard and touch pad are being enabled or
 * disabled, then closes the window. The constructor first picks the language from the thread
 * culture or from a hex id in the second command-line argument, takes the mode from the first
 * argument, and calls ShowToast, retrying while a shared counter lasts. Once a toast has been
 * handed to the notifier, the window is hidden, not closed. The toast's Activated, Dismissed and
 * Failed handlers later close it. Activated first starts a tutorial program from the program
 * folder, and Failed first tries again. Texts come from an in-code table keyed by language id,
 * with a fallback entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;
using TransformLib;
using Windows.Foundation;

namespace TransformNotifier
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        // this is used to uniquely identify toast notifications on Windows 10.
        // This needs to coincide with the same AppUserModelId that is used when creating the Windows Shortcut
        private const string APP_ID = "BRIVERIA.FlipLock";

        /// <summary>
        /// Key of the table entry GetStrings falls back to when the requested language id has no
        /// entry of its own.
        /// </summary>
        private const int _defaultId = 0x400;

        /// <summary>
        /// Body text of the toast being shown; set once in the constructor and reused by
        /// ToastFailed so every retry shows the same message.
        /// </summary>
        private string _str;

        /// <summary>
        /// English defaults for the two toast bodies; SetupStringLanguage replaces them with the
        /// chosen language's A10 and A11 texts and keeps these only when that lookup fails.
        /// </summary>
        private string _strNb = "Open keyboard, touch pad functions.";
        private string _strTb = "Close keyboard, touch pad functions.";
        /// <summary>
        /// Title placed in the first text element of every toast, unchanged across languages.
        /// </summary>
        string _toastTitle = "BRIVERIA FlipLock";

        /// <summary>
        /// Retry budget shared by the constructor loop and ToastFailed, counted down with a
        /// post-decrement. From 3, the constructor's do-while makes at most four ShowToast calls
        /// (tests on 3, 2 and 1 pass, the test on 0 fails and leaves -1), after which ToastFailed
        /// closes at once; if the first call succeeds it stays 3 and ToastFailed may re-show the
        /// toast three times.
        /// </summary>
        int _counter = 3;

        public MainWindow()
        {
            InitializeComponent();

            // Must run before the switch below, which reads _strNb and _strTb.
            SetupStringLanguage();
            TryCreateShortcut();

            // The first command-line argument selects the mode; with none, the window closes
            // without showing anything.
            var str = CheckArgs();
            if (!string.IsNullOrEmpty(str))
            {
                // Any value other than "Notebook" or "Tablet" leaves the body empty, and the toast
                // is still shown with only its title.
                _str = "";
                switch (str)
                {
                    case "Notebook":
                        _str = _strNb;
                        break;
                    case "Tablet":
                        _str = _strTb;
                        break;
                }
                // ShowToast runs before the counter is tested, so there is always at least one
                // attempt; only an exception inside ShowToast counts as a failure here.
                do
                {
                    if (ShowToast(_str))
                    {
                        // Hidden rather than closed: the window has to stay alive for the toast
                        // handlers, which close it through its Dispatcher once the user acts on
                        // the toast or it fails for good.
                        Visibility = Visibility.Hidden;
                        return;
                    }

                }
                while (_counter-- > 0);
                // Reached only when every attempt threw before the toast was handed to the
                // notifier.
                Close();
            }
            else
            {
                Close();
            }
        }

        #region Language Table

        /// <summary>
        /// Toast texts keyed by Windows language id. Key 0 is not a language: its list gives the
        /// string ids, and position i in every other list holds the text for id i, so each list
        /// must keep the order A01, A02, A10, A11. Only A10 and A11 are read in this class.
        /// </summary>
        Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>()
        {
            //open keyboard
            {0x000, new List<string>(){"A01","A02","A10", "A11"}},

            //Close this notification
            //Turn on Physical Keyboard and restore the setting of Touchpad

            //MainForm
            {0x400, new List<string>(){//language cid
                                    "With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.",//A01
                                    "Close the notification",//A02
                                    "Enable the keyboard and restore the settings of touch pad",//A10
                                    "Disable the keyboard and touch pad"}}, //A11

            //MainForm_English
            {0x409, new List<string>(){"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.",//A01
                                    "Close the notification",//A02
                                    "Enable the keyboard and restore the settings of touch pad",//A10
                                    "Disable the keyboard and touch pad"}}, //A11

            //MainForm_English
            {0x0c09, new List<string>(){"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.",//A01
                                    "Close the notification",//A02
                                    "Enable the keyboard and restore the settings of touch pad",//A10
                                    "Disable the keyboard and touch pad"}}, //A11

            //MainForm_English
            {0x1009, new List<string>(){"With its G-sensor technology, BRIVERIA FlipLock detects the notebook mode automatically. When you switch the notebook to tablet mode, the physical keyboard and touch pad will be disabled for you to use the touchscreen conveniently . While on Notebook mode, the physical keyboard and touch pad are enabled again.",//A01
                                    "Close the notification",//A02
                                    "Enable the keyboard and restore the settings of touch pad",//A10
                                    "Disable the keyboard and touch pad"}}, //A11

            //MainFormTwn
            {0x0404, new List<string>(){"BRIVERIA FlipLock 能透過感測器辨識筆電的翻轉狀態，當您將筆電翻轉至平板電腦模式時，將會鎖定實體鍵盤與觸控板，以方便您操作觸控式螢幕。反之，翻轉到筆電模式時，實體鍵盤與觸控板、將會重新啟動。",//A01
                                    "關閉通知訊息",//A02
                                    "啟用鍵盤與回復觸控板原先設定",//A10
                                    "停用鍵盤、觸控板"}}, //A11

            //MainForm_TraditionalChinese
            {0x0c04, new List<string>(){"BRIVERIA FlipLock 能透過感測器辨識筆電的翻轉狀態，當您將筆電翻轉至平板電腦模式時，將會鎖定實體鍵盤與觸控板，以方便您操作觸控式螢幕。反之，翻轉到筆電模式時，實體鍵盤與觸控板、將會重新啟動。",//A01
                                    "關閉通知訊息",//A02
                                    "啟用鍵盤與回復觸控板原先設定",//A10
                                    "停用鍵盤、觸控板"}}, //A11

            //MainForm_TraditionalChinese
            {0x1404, new List<string>(){"BRIVERIA FlipLock 能透過感測器辨識筆電的翻轉狀態，當您將筆電翻轉至平板電腦模式時，將會鎖定實體鍵盤與觸控板，以方便您操作觸控式螢幕。反之，翻轉到筆電模式時，實體鍵盤與觸控板、將會重新啟動。",//A01
                                    "關閉通知訊息",//A02
                                    "啟用鍵盤與回復觸控板原先設定",//A10
                                    "停用鍵盤、觸控板"}}, //A11

            //MainFormSimplifiedChinese
            {0x0004, new List<string>(){"BRIVERIA FlipLock 能通过感测器识别笔记本电脑的翻转状态，当您将笔记本电脑翻转至平板电脑模式时，将会锁定物理键盘与触摸板，以方便您操作触摸式屏幕。反之，翻转至笔记本电脑模式时，物理键盘与触摸板将会重新启动。",//A01
                                      "关闭通知信息",//A02
                                      "启用键盘并恢复触摸板原有设置",//A10
                                      "停用键盘、触摸板"}}, //A11

            //MainFormChs
            {0x0804, new List<string>(){"BRIVERIA FlipLock 能通过感测器识别笔记本电脑的翻转状态，当您将笔记本电脑翻转至平板电脑模式时，将会锁定物理键盘与触摸板，以方便您操作触摸式屏幕。反之，翻转至笔记本电脑模式时，物理键盘与触摸板将会重新启动。",//A01
                                    "关闭通知信息",//A02
                                    "启用键盘并恢复触摸板原有设置",//A10
                                    "停用键盘、触摸板"}}, //A11

            //MainFormGer
            {0x0407, new List<string>(){"Mit seiner G-Sensor-Technologie erkennt  BRIVERIA FlipLock den Notebook-Modus automatisch. Wenn Sie vom Notebook-Modus zum Tablet-Modus wechseln, werden die physikalische Tastatur und das Touchpad deaktiviert, damit Sie den Touchscreen bequem benutzen können. Während des Notebook-Modus, sind die physikalische Tastatur und das Touchpad wieder freigegeben.",//A01
                                    "Schließen Sie die Benachrichtigung",//A02
                                    "Aktiviert die Tastatur und stellt die Einstellungen des Touchpads wieder her.",//A10
                                    "Deaktiviert die Tastatur und das Touchpad."}}, //A11

            //MainFormFre
            {0x040c, new List<string>(){"Grâce à l'accéléromètre intégré, la fonctionnalité BRIVERIA FlipLock modifie automatiquement le mode en fonction de l'orientation de l'écran. Lorsque l'ordinateur bascule en mode tablette, le clavier physique et le pavé tactile sont verrouillés pour vous permettre de profiter pleinement des fonctionnalités tactiles. En mode ordinateur portable, vous pouvez utiliser le clavier physique et le pavé tactile de manière normale.",//A01
                                    "Ne plus afficher ce message",//A02
                                    "Activer le clavier et le pavé tactile",//A10
                                    "Désactiver le clavier et le pavé tactile"}}, //A11

            //MainFormIta
            {0x0410, new List<string>(){"Grazie alla tecnologia G-sensor BRIVERIA FlipLock rileva automaticamente la modalità del vostro notebook. Quando passate alla modalità tablet la tastiera fisica e il touchpad verranno disabilitati per permettervi un utilizzo conveniente dello schermo touch. Nella modalità Notebook PC tastiera e touchpad saranno nuovamente disponibili.",//A01
                                    "Nascondi la notifica",//A02
                                    "Abilita la tastiera e ripristina le impostazioni del touchpad",//A10
                                    "Disabilita tastiera e touchpad"}}, //A11

            //MainFormJap
            {0x0411, new List<string>(){"内蔵のセンサーがノートパソコンの使用モードを検出し、タブレットPCモードではハードウェアキーボードとタッチパッドが無効になり、快適なタッチ操作を実現します。ノートパソコンモードではハードウェアキーボードとタッチパッドが有効になります。",
                                    "トースト通知を閉じる",//A02
                                    "キーボードを有効にし、タッチパッドの設定を元に戻します。",//A10
                                    "キーボードとタッチパッドを無効にします。"}}, //A11

            //MainFormKor
            {0x0412, new List<string>(){"G-센서 기술로 BRIVERIA FlipLock은 노트북 모드를 자동으로 검색합니다. 노트북을 태블릿 PC 모드로 전환하면, 물리적인 키보드와 터치 패드가 비활성화되어 터치 스크린을 편리하게 사용할 수 있습니다. 노트북 모드에서는 물리적인 키보드와 터치 패드가 다시 활성화됩니다.",//A01
                                    "알림 닫기",//A02
                                    "키보드를 활성화하고 터치 패드 설정을 복원합니다.",//A10
                                    "키보드와 터치 패드를 비활성화합니다."}}, //A11

            //MainFormBrp
            {0x0816, new List<string>(){"Com tecnologia de sensor G, o BRIVERIA FlipLock deteta automaticamente o modo do computador portátil. Quando passar do modo de computador portátil para o modo de tablet, o teclado físico e o touchpad serão desativados para permitir uma utilização mais fácil do ecrã tátil. Quando estiver em modo de computador portátil, o teclado físico e o touchpad são ativados novamente.",//A01
                                    "Fechar a notificação",//A02
                                    "Ativar o teclado e restaurar as definições do touchpad",//A10
                                    "Desativar o teclado e o touchpad"}}, //A11

            //MainFormBrz
            {0x0416, new List<string>(){"Com tecnologia de sensor G, o BRIVERIA FlipLock deteta automaticamente o modo do computador portátil. Quando passar do modo de computador portátil para o modo de tablet, o teclado físico e o touchpad serão desativados para permitir uma utilização mais fácil do ecrã tátil. Quando estiver em modo de computador portátil, o teclado físico e o touchpad são ativados novamente.",//A01
                                    "Fechar a notificação",//A02
                                    "Ativar o teclado e restaurar as definições do touchpad",//A10
                                    "Desativar o teclado e o touchpad"}}, //A11

            //MainFormRus
            {0x0419, new List<string>(){"С помощью гиродатчика BRIVERIA FlipLock автоматически автоматически определяет режим ноутбука. При переключении в режим планшета аппаратная клавиатура и тачпэд отключаются для удобного использования сенсорного экрана. В режиме ноутбука аппаратная клавиатура и тачпэд включаются снова.",//A01
                                    "Закрыть уведомление",//A02
                                    "Включить клавиатуру и восстановить настройки тачпэда",//A10
                                    "Отключить клавиатуру и тачпэд"}}, //A11

            //MainFormSpn
            {0x040A, new List<string>(){"Con esta tecnología de sensor G, BRIVERIA FlipLock detecta el modo de equipo portátil automáticamente. Cuando cambia el modo de equipo portátil a tableta, el teclado físico y el panel táctil se deshabilitan para que pueda utilizar la pantalla táctil convenientemente. En el modo de equipo portátil, el teclado físico y el panel táctil se vuelven a habilitar.",//A01
                                    "Cerrar la notificación",//A02
                                    "Habilitar el teclado y restaurar la configuración del panel táctil",//A10
                                    "Deshabilitar el teclado y el panel táctil"}}, //A11

            //MainFormSga
            {0x0401, new List<string>(){"بفضل تقنية المستشعر G يكشف FlipLock من BRIVERIA وضع الحاسوب المحمول تلقائيًا. عندما تحول من وضع الحاسوب المحمول إلى وضع الحاسوب اللوحي الشخصي, يتم تعطيل لوحة المفاتيح المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس؛ حتى تتمكن من استخدام شاشة اللمس بشكل مريح. وعند التحويل إلى وضع الحاسوب المحمول, يتم تمكين لوحة المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس مرة أخرى. ",//A01
                                    "أغلق الإخطار",//A02
                                    "تمكين لوحة المفاتيح واستعادة إعدادات مسودة المفاتيح الصغيرة التي تعمل باللمس",//A10
                                    "تعطيل لوحة المفاتيح ومسودة المفاتيح الصغيرة التي تعمل باللمس"}}, //A11

            //MainFormSgb
            {0x2001, new List<string>(){"بفضل تقنية المستشعر G يكشف FlipLock من BRIVERIA وضع الحاسوب المحمول تلقائيًا. عندما تحول من وضع الحاسوب المحمول إلى وضع الحاسوب اللوحي الشخصي, يتم تعطيل لوحة المفاتيح المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس؛ حتى تتمكن من استخدام شاشة اللمس بشكل مريح. وعند التحويل إلى وضع الحاسوب المحمول, يتم تمكين لوحة المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس مرة أخرى. ",//A01
                                    "أغلق الإخطار",//A02
                                    "تمكين لوحة المفاتيح واستعادة إعدادات مسودة المفاتيح الصغيرة التي تعمل باللمس",//A10
                                    "تعطيل لوحة المفاتيح ومسودة المفاتيح الصغيرة التي تعمل باللمس"}}, //A11

            //MainFormSgc
            {0x0c01, new List<string>(){"بفضل تقنية المستشعر G يكشف FlipLock من BRIVERIA وضع الحاسوب المحمول تلقائيًا. عندما تحول من وضع الحاسوب المحمول إلى وضع الحاسوب اللوحي الشخصي, يتم تعطيل لوحة المفاتيح المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس؛ حتى تتمكن من استخدام شاشة اللمس بشكل مريح. وعند التحويل إلى وضع الحاسوب المحمول, يتم تمكين لوحة المادية ومسودة المفاتيح الصغيرة التي تعمل باللمس مرة أخرى. ",//A01
                                    "أغلق الإخطار",//A02
                                    "تمكين لوحة المفاتيح واستعادة إعدادات مسودة المفاتيح الصغيرة التي تعمل باللمس",//A10
                                    "تعطيل لوحة المفاتيح ومسودة المفاتيح الصغيرة التي تعمل باللمس"}}, //A11
        };
        #endregion

        /// <summary>
        /// Builds an id-to-text map for one language by pairing the key-0 id list with that
        /// language's list by position, e.g. for any language with its own entry, "A10" maps to
        /// that entry's third string. An unknown id gets the _defaultId entry's texts. Nothing is
        /// thrown to the caller; on failure it returns whatever was added so far, possibly an empty
        /// map.
        /// </summary>
        public Dictionary<string, string> GetStrings(int languageId)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            try
            {
                List<string> value;

                if (!dic.TryGetValue(languageId, out value))
                {
                    // If _defaultId were missing too, value would stay null and value.Count would
                    // throw; the outer catch then returns an empty map.
                    dic.TryGetValue(_defaultId, out value);
                }

                List<string> idList;
                // The id list lives at key 0 and is shared by all languages.
                dic.TryGetValue(0, out idList);

                // Entries beyond the length of the key-0 list throw on idList[i]. The inner catch
                // skips each one and keeps the rest.
                for (var i = 0; i < value.Count; i++)
                {
                    try
                    {
                        // Add throws on a repeated id, which the inner catch would also skip; the
                        // key-0 list holds four distinct ids.
                        ret.Add(idList[i], value[i]);

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }

            return ret;
        }

        private void SetupStringLanguage()
        {
            try
            {
                // Defaults to the current thread's culture; only a parsable second argument
                // overrides it.
                var lcid = Thread.CurrentThread.CurrentCulture.LCID;

                var lcidArg = TryGetArg2();
                if (!string.IsNullOrEmpty(lcidArg))
                {
                    int lcidTry;

                    // NumberStyles.HexNumber reads bare hex digits with no "0x" prefix, so "0404"
                    // gives 0x404 (1028); text that does not parse, including one with a "0x"
                    // prefix, leaves the culture's id in place.
                    if (Int32.TryParse(lcidArg, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out lcidTry))
                    {
                        lcid = lcidTry;
                    }
                }

                // A language without an entry still yields texts here, taken from the _defaultId
                // entry.
                var strings = GetStrings(lcid);
                string strTry;
                // A missing key leaves the English default in the field.
                if (strings.TryGetValue("A10", out strTry))
                {
                    _strNb = strTry;
                }

                if (strings.TryGetValue("A11", out strTry))
                {
                    _strTb = strTry;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns the second user argument (index 2, since index 0 is the program path), or an
        /// empty string when there are fewer arguments.
        /// </summary>
        string TryGetArg2()
        {
            string arg = "";
            try
            {
                var args = Environment.GetCommandLineArgs();
                if (args.Length > 2)
                {
                    arg = args[2];
                }
            }
            catch (Exception)
            {

            }
            return arg;
        }

        /// <summary>
        /// Asks LibToastInstaller to create the shortcut; every exception is swallowed, so startup
        /// goes on to the toast either way.
        /// </summary>
        void TryCreateShortcut()
        {
            try
            {
                var toastInstaller = new LibToastInstaller();
                toastInstaller.TryCreateShortcut();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns the first user argument at index 1, or an empty string, which the constructor
        /// treats as nothing to show.
        /// </summary>
        private string CheckArgs()
        {
            string arg = "";
            try
            {
                var args = Environment.GetCommandLineArgs();
                if (args.Length > 1)
                {
                    arg = args[1];
                }
            }
            catch (Exception)
            {

            }
            return arg;
        }

        /// <summary>
        /// Starts the tutorial from the program folder, then closes, also when Process.Start throws.
        /// </summary>
        void ToastActivated(Windows.UI.Notifications.ToastNotification sender, object e)
        {
            //Open Tutorial
            try
            {
                // The path is built from the application's base directory rather than the working
                // directory, so the tutorial is looked up beside this program wherever it was
                // started from.
                string appString = AppDomain.CurrentDomain.BaseDirectory + "TransformTutorial.exe";

                System.Diagnostics.Process.Start(appString);
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Toast events can be raised off the UI thread, and a WPF window may only be
                // closed on its own thread, so Close goes through the Dispatcher; being in
                // finally, it runs even when starting the tutorial fails.
                this.Dispatcher.Invoke(new Action(() => {
                    Close();
                }));
            }
        }

        /// <summary>
        /// Closes the hidden window whatever the dismissal reason, whether the user, a timeout or
        /// the application.
        /// </summary>
        void ToastDismissed(Windows.UI.Notifications.ToastNotification sender, Windows.UI.Notifications.ToastDismissedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() => {
                Close();
            }));
        }

        /// <summary>
        /// Shows the same text again while the shared counter allows, otherwise closes the window.
        /// Each retry attaches these handlers to a new toast, so a later failure of that toast
        /// comes back here and uses up another unit.
        /// </summary>
        void ToastFailed(Windows.UI.Notifications.ToastNotification sender, Windows.UI.Notifications.ToastFailedEventArgs e)
        {
            try
            {
                // Post-decrement: with _counter at 1 one more retry runs and it drops to 0; the
                // next failure tests 0, fails, and closes.
                if (_counter-- > 0)
                {
                    ShowToast(_str);
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Close();
                    }));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds and shows one toast with the fixed title, the given body and an image from the
        /// program folder. True only means Show returned without an exception, not that the toast
        /// appeared; later delivery errors arrive through the Failed event. Any exception while
        /// building or showing gives false.
        /// </summary>
        public bool ShowToast(string str)
        {
            var ret = true;
            try
            {
                // Get a toast XML template
                XmlDocument toastXml = ToastNotificationManager.GetTemplateContent(Windows.UI.Notifications.ToastTemplateType.ToastImageAndText02);

                // Fill in the text elements
                XmlNodeList stringElements = toastXml.GetElementsByTagName("text");
                // The ToastImageAndText02 template has two text elements: the first takes the
                // title, the second the body.
                stringElements[0].AppendChild(toastXml.CreateTextNode(_toastTitle));
                stringElements[1].AppendChild(toastXml.CreateTextNode(str));

                // The image source is a file URI built from the program folder, so the image file
                // must sit beside the executable.
                string path = "file:///" + AppDomain.CurrentDomain.BaseDirectory + "image_Plug in_1024x1024_1.png";
                XmlNodeList toastImageAttributes = toastXml.GetElementsByTagName("image");
                ((XmlElement)toastImageAttributes[0]).Attributes.GetNamedItem("src").NodeValue = path;

                // Create the toast and attach event listeners
                ToastNotification toast = new ToastNotification(toastXml);

                // Handlers are attached before Show so that no event of this toast is missed.
                toast.Activated += ToastActivated;

                toast.Dismissed += ToastDismissed;
                toast.Failed += ToastFailed;

                // Show the toast. Be sure to specify the AppUserModelId on your application's shortcut!
                ToastNotificationManager.CreateToastNotifier(APP_ID).Show(toast);
            }
            catch (Exception)
            {
                // The constructor loop counts this as a failed attempt and may try again.
                ret = false;
            }
            return ret;
        }
    }
}
