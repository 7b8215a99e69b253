/*
 * Drives the launcher's main window. The constructor starts a Discord presence session and a
 * five-second status timer, the update check runs once the window has loaded, and RustClient.exe
 * is launched from the application folder on demand. The isGameRunning flag is set on launch and
 * cleared by the process Exited event, which is marshaled back to the UI thread. This flag blocks
 * repeat launches and sets the start button's caption. Closing the window kills a client that is
 * still running, shuts down Discord RPC, and stops the timer. Mouse handlers let the user drag the
 * window.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Launcher
{
    public partial class MainWindow : Window
    {
        private bool isDragging = false;
        private System.Windows.Point clickPosition;
        private Process rustProcess; // Для отслеживания процесса
        private bool isGameRunning = false; // Для отслеживания состояния игры

        private System.Windows.Threading.DispatcherTimer _timer;

        public MainWindow()
        {
            InitializeComponent();
            // Initialization comes before the timer starts, so every Discord_RunCallbacks call on
            // a tick follows Discord_Initialize.
            InitializeDiscordRPC();
            StartStatusCheckTimer(); // Запускаем таймер проверки статуса
            UpdateStartButtonText(); // Обновляем текст кнопки при запуске
            // The update check is deferred to Loaded, so the constructor never waits on the
            // network. The async handler returns at its first await.
            Loaded += MainWindow_Loaded; // Привязываем обработчик события Loaded
        }

        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            CheckUpdate checkUpdate = new CheckUpdate(UpdateStatusTextBlock);
            await checkUpdate.CheckForUpdatesAsync(); // Проверяем обновления
        }

        private void InitializeDiscordRPC()
        {
            // Инициализация Discord RPC
            DiscordRpc.Discord_Initialize("YOUR_DISCORD_APPLICATION_ID", IntPtr.Zero, false, null);
        }

        private void StartStatusCheckTimer()
        {
            // Запуск таймера, который будет проверять состояние Discord каждые 5 секунд
            _timer = new System.Windows.Threading.DispatcherTimer();
            // DispatcherTimer raises Tick on the UI thread, so CheckDiscordStatus can set
            // DiscordStatusTextBlock directly.
            _timer.Interval = TimeSpan.FromSeconds(5);
            _timer.Tick += CheckDiscordStatus;
            _timer.Start();
        }

        /// <summary>
        /// Besides updating the label, this is the only place that pumps Discord_RunCallbacks, so
        /// callbacks are processed once per five-second tick.
        /// </summary>
        private void CheckDiscordStatus(object sender, EventArgs e)
        {
            // Проверяем, если Discord запущен
            bool isRunning = IsProcessRunning("Discord");

            // Обновляем текст на пользовательском интерфейсе
            DiscordStatusTextBlock.Text = isRunning ? "Discord запущен" : "Discord не запущен";

            // Обновляем Discord RPC, чтобы поддерживать соединение
            DiscordRpc.Discord_RunCallbacks();
        }

        private bool IsProcessRunning(string processName)
        {
            // Проверяем, есть ли процесс Discord в списке процессов
            Process[] processes = Process.GetProcessesByName(processName);
            // The name is matched without the .exe extension, and any count above zero counts as
            // running.
            return processes.Length > 0;
        }

        public void UpdatePresence(string state, string details)
        {
            // Two slots match the fixed SizeConst of 2 in RichPresence. Only the first slot is
            // filled here.
            var buttons = new DiscordRpc.Button[2];
            buttons[0] = new DiscordRpc.Button { label = "ZENRINOR", url = "https://vk.com" };
            // startTimestamp is in Unix seconds taken at call time, so each call resets it to now.
            var rpc = new DiscordRpc.RichPresence
            {
                state = state,
                details = details,
                startTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                largeImageKey = "ваш_ключ_изображения", // Ключ для большого изображения
                largeImageText = "Описание большого изображения",
                smallImageKey = "ваш_ключ_изображения", // Ключ для маленького изображения
                smallImageText = "Описание маленького изображения",
                instance = 1,
                buttons = buttons
            };

            // An exception from the native call, such as a missing DLL, is reported in a message
            // box instead of propagating.
            try
            {
                DiscordRpc.Discord_UpdatePresence(ref rpc);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Ошибка при обновлении статуса Discord: " + ex.Message, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // A client that has already exited, or one that was never started, is left alone.
            if (rustProcess != null && !rustProcess.HasExited)
            {
                rustProcess.Kill();
            }

            DiscordRpc.Discord_Shutdown();
            _timer.Stop();
            base.OnClosed(e);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Shutting down the application closes this window, which raises OnClosed and runs its
            // cleanup.
            System.Windows.Application.Current.Shutdown();
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // This flag is the only guard against a second launch. It is true from a successful
            // start until the Exited handler clears it.
            if (!isGameRunning)
            {
                StartRustClient();
            }
            else
            {
                System.Windows.MessageBox.Show("Игра уже запущена.", "Информация", MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }

        private void StartRustClient()
        {
            try
            {
                // The path is resolved against the launcher's base directory, so the current
                // working directory does not matter.
                string rustPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RustClient.exe");

                if (System.IO.File.Exists(rustPath))
                {
                    rustProcess = Process.Start(rustPath);
                    // Exited fires only when EnableRaisingEvents is true. It is raised off the UI
                    // thread, hence the Dispatcher.Invoke around the flag and button updates.
                    rustProcess.EnableRaisingEvents = true;
                    rustProcess.Exited += (s, args) => Dispatcher.Invoke(() =>
                    {
                        isGameRunning = false; // Игра закрыта, её можно запустить снова
                        UpdateStartButtonText();
                    });
                    isGameRunning = true; // Обновляем состояние
                    UpdateStartButtonText(); // Обновляем текст кнопки
                    UpdatePresence("Играет в Rust ", "Присоединяйтесь к игре!");
                }
                else
                {
                    System.Windows.MessageBox.Show("RustClient.exe не найден в директории приложения.", "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Ошибка при запуске RustClient: " + ex.Message, "Ошибка", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void UpdateStartButtonText()
        {
            StartButton.Content = isGameRunning ? "Игра уже запущена" : "Начать";
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                isDragging = true;
                // clickPosition is the pointer offset inside the window at the moment of the
                // press.
                clickPosition = e.GetPosition(this);
                // Capturing the mouse keeps MouseMove and MouseUp arriving when a fast drag takes
                // the pointer outside the window.
                Mouse.Capture(this);
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                System.Windows.Point dragPosition = e.GetPosition(this);
                // The window shifts by the pointer's drift from the press offset. For example, a
                // press at (100, 20) followed by a move to (110, 25) gives Left += 10 and Top +=
                // 5.
                this.Left += dragPosition.X - clickPosition.X;
                this.Top += dragPosition.Y - clickPosition.Y;
            }
        }

        private void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the left button ends the drag and frees the mouse capture taken in
            // Window_MouseDown.
            if (e.LeftButton == MouseButtonState.Released)
            {
                isDragging = false;
                Mouse.Capture(null);
            }
        }
    }
}
