// Заглушка игрового клиента RustClient.exe: сама игра не входит в проект.
// Работает, как игра, пока её не закроют или пока лаунчер не завершит процесс.
using System;

namespace RustClient
{
    internal class Program
    {
        private static void Main()
        {
            Console.WriteLine("RustClient: заглушка игрового клиента. Нажмите Enter, чтобы выйти.");
            Console.ReadLine();
        }
    }
}
