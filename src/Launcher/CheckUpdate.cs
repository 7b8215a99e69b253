/*
 * Fetches a version string over HTTP, compares it with the built-in CurrentVersion, and reports
 * the result through a TextBlock supplied by the caller. When the fetched version is higher, a
 * message box is shown. Any failure, including a download error or text that does not parse as a
 * version, goes to one catch that sets an error status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Launcher
{
    internal class CheckUpdate
    {
        private const string CurrentVersion = "0.0.0"; // Текущая версия приложения
        private const string VersionUrl = "https://launcher-updates.example/version"; // URL для проверки версии

        /// <summary>
        /// The text is written after an await. This works because MainWindow starts the check on
        /// the UI thread, and the continuation resumes there.
        /// </summary>
        private TextBlock updateStatusTextBlock;

        public CheckUpdate(TextBlock updateStatusTextBlock)
        {
            this.updateStatusTextBlock = updateStatusTextBlock;
        }

        public async Task CheckForUpdatesAsync()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    updateStatusTextBlock.Text = "Проверка обновлений...";
                    // The response is trimmed before comparison, so a trailing newline in the body
                    // does not break parsing.
                    string latestVersion = await client.GetStringAsync(VersionUrl);
                    updateStatusTextBlock.Text = "Проверка завершена.";
                    Console.WriteLine($"Latest Version: {latestVersion.Trim()}, Current Version: {CurrentVersion}");

                    if (IsNewerVersion(latestVersion.Trim(), CurrentVersion))
                    {
                        ShowUpdateNotification(latestVersion.Trim());
                    }
                    else
                    {
                        updateStatusTextBlock.Text = "У вас последняя версия.";
                    }
                }
            }
            catch (Exception ex)
            {
                updateStatusTextBlock.Text = "Ошибка при проверке обновлений.";
                Console.WriteLine($"Ошибка при проверке обновлений: {ex.Message}");
            }
        }

        private bool IsNewerVersion(string latestVersion, string currentVersion)
        {
            // System.Version throws on text such as an empty body, and the caller catches it. For
            // example, "1.2.0" against "0.0.0" returns true.
            return new Version(latestVersion) > new Version(currentVersion);
        }

        private void ShowUpdateNotification(string latestVersion)
        {
            // Invoke blocks until the dialog closes. The status text stays at the completion
            // message on this branch.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MessageBox.Show($"Доступна новая версия {latestVersion}! Пожалуйста, обновите ваше приложение.",
                                "Обновление доступно", MessageBoxButton.OK, MessageBoxImage.Information);
            });
        }
    }
}
