/*
 * Заглушка библиотеки discord-rpc от Discord: не связывается ни с каким клиентом Discord,
 * а только печатает в стандартный вывод то, что ей передали.
 * Экспортирует ровно те четыре функции, которые импортирует DiscordRpc.cs.
 */
#include <stdint.h>
#include <stdio.h>

#define DISCORD_EXPORT __declspec(dllexport)

typedef struct Button
{
    const char* label;
    const char* url;
} Button;

/* Поле за полем, как DiscordRpc.RichPresence */
typedef struct RichPresence
{
    const char* state;
    const char* details;
    int64_t startTimestamp;
    int64_t endTimestamp;
    const char* largeImageKey;
    const char* largeImageText;
    const char* smallImageKey;
    const char* smallImageText;
    const char* partyId;
    int partySize;
    int partyMax;
    const char* matchSecret;
    const char* joinSecret;
    const char* spectateSecret;
    int instance;
    Button buttons[2];
} RichPresence;

DISCORD_EXPORT void Discord_Initialize(const char* applicationId, void* handlers, int autoRegister, const char* optionalSteamId)
{
    printf("Discord_Initialize: %s\n", applicationId);
    fflush(stdout);
}

DISCORD_EXPORT void Discord_UpdatePresence(const RichPresence* presence)
{
    printf("Discord_UpdatePresence: %s | %s | %s %s\n", presence->state, presence->details,
           presence->buttons[0].label, presence->buttons[0].url);
    fflush(stdout);
}

DISCORD_EXPORT void Discord_RunCallbacks(void)
{
    /* Обратных вызовов нет: клиента Discord нет */
}

DISCORD_EXPORT void Discord_Shutdown(void)
{
    printf("Discord_Shutdown\n");
    fflush(stdout);
}
