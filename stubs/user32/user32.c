/* Plain stand-in for the one Windows user32 call that the tray programs make while their form is
   built (RegisterWindowMessage in a field initializer). Like Windows, it gives the same message id,
   in the range 0xC000..0xFFFF, for the same string in every process. */
#include <stdint.h>

static uint32_t message_id(const unsigned char *text, int step)
{
    uint32_t hash = 2166136261u;
    for (; text != 0 && *text != 0; text += step)
    {
        unsigned c = *text;
        hash = (hash ^ (c >= 'a' && c <= 'z' ? c - 32 : c)) * 16777619u;
    }
    return 0xC000u + hash % 0x4000u;
}

uint32_t RegisterWindowMessage(const char *text) { return message_id((const unsigned char *)text, 1); }
uint32_t RegisterWindowMessageA(const char *text) { return message_id((const unsigned char *)text, 1); }
uint32_t RegisterWindowMessageW(const uint16_t *text) { return message_id((const unsigned char *)text, 2); }
