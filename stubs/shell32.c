/* Stand-in for the Windows shell (shell32.dll), which can't be had here. Built into
 * libshell32.so beside DCS_Cleaner.exe, where Mono finds it for DllImport("shell32.dll").
 * Only SHGetKnownFolderPath: the Saved Games id gives $HOME/Saved Games, as Windows gives the
 * profile's Saved Games folder; any other id fails. The UTF-16 string is allocated with malloc,
 * which Mono's Marshal.FreeCoTaskMem frees. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;

static const GUID savedGames = {0x4C5C32FF, 0xBB9D, 0x43b0, {0xB5, 0xB4, 0x2D, 0x72, 0xE5, 0x4E, 0xAA, 0xA4}};

int SHGetKnownFolderPath(const GUID *id, int flags, void *token, uint16_t **path)
{
	const char *home = getenv("HOME");
	const char *tail = "/Saved Games";
	size_t homeLength, tailLength, i;

	*path = NULL;
	if (home == NULL || memcmp(id, &savedGames, sizeof(GUID)) != 0)
		return (int) 0x80070002; /* HRESULT for "file not found" */
	homeLength = strlen(home);
	tailLength = strlen(tail);
	*path = malloc((homeLength + tailLength + 1) * sizeof(uint16_t));
	for (i = 0; i < homeLength; i++)
		(*path)[i] = (unsigned char) home[i];
	for (i = 0; i <= tailLength; i++)
		(*path)[homeLength + i] = (unsigned char) tail[i];
	return 0;
}
