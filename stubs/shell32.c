/*
 * Stand-in for shell32.dll, which has no Windows here: SHGetFileInfo as src/Win32.cs imports it.
 * Mono finds this library as libshell32.so beside the exe. For a path that does not exist it
 * returns 0 and no icon; otherwise it puts a 32x32 placeholder icon in hIcon, the first field of
 * SHFILEINFO. Under Mono an HICON is a GDI+ bitmap, so the icon is made through libgdiplus.
 */
#include <unistd.h>

#define ICON_SIZE 32
#define PIXEL_FORMAT_32BPP_ARGB 0x26200A
#define ICON_COLOR 0xFF3060C0u	/* opaque blue: red is the icon window's TransparencyKey */

int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);
int GdipBitmapSetPixel(void *bitmap, int x, int y, unsigned int argb);

void *SHGetFileInfo(const char *path, unsigned int attributes, void **fileInfo, unsigned int size, unsigned int flags)
{
	void *bitmap = NULL;
	int x, y;
	if (path == NULL || access(path, F_OK) != 0)
		return NULL;
	if (GdipCreateBitmapFromScan0(ICON_SIZE, ICON_SIZE, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
		return NULL;
	for (y = 0; y < ICON_SIZE; y++)
		for (x = 0; x < ICON_SIZE; x++)
			GdipBitmapSetPixel(bitmap, x, y, ICON_COLOR);
	fileInfo[0] = bitmap;
	return (void *)1;
}
