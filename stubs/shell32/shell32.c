/*
 * Stand-in for Windows' shell32.dll, which is not on these machines: a plain replacement
 * built into libshell32.so, which Mono loads for [DllImport("shell32.dll")].
 * It holds only SHGetFileInfo, the one function src/IconExtractor.cs calls. It does not ask
 * any shell for a file type's icon; it gives every existing file the same placeholder: a
 * square of one grey, 32 px, or 16 px when SHGFI_SMALLICON is asked. Under Mono an HICON
 * is a GDI+ bitmap, so it is made with libgdiplus.
 */
#include <stdint.h>
#include <stddef.h>
#include <unistd.h>

#define SHGFI_SMALLICON 0x1
#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A
#define PLACEHOLDER_GREY 0xFF909090u

typedef struct {
	void *hIcon;
	intptr_t iIcon;
	uint32_t dwAttributes;
	char szDisplayName[260];
	char szTypeName[80];
} SHFILEINFO;

int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
int GdipGetImageGraphicsContext(void *image, void **graphics);
int GdipGraphicsClear(void *graphics, uint32_t color);
int GdipDeleteGraphics(void *graphics);
int GdipCreateHICONFromBitmap(void *bitmap, void **icon);
int GdipDisposeImage(void *image);

intptr_t SHGetFileInfo(const char *path, uint32_t attributes, SHFILEINFO *info, uint32_t size, uint32_t flags)
{
	void *bitmap = NULL;
	void *graphics = NULL;
	int side = (flags & SHGFI_SMALLICON) ? 16 : 32;

	(void)attributes;
	(void)size;
	info->hIcon = NULL;
	if (path == NULL || access(path, F_OK) != 0)
		return 0;
	if (GdipCreateBitmapFromScan0(side, side, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
		return 0;
	if (GdipGetImageGraphicsContext(bitmap, &graphics) == 0) {
		GdipGraphicsClear(graphics, PLACEHOLDER_GREY);
		GdipDeleteGraphics(graphics);
	}
	GdipCreateHICONFromBitmap(bitmap, &info->hIcon);
	GdipDisposeImage(bitmap);
	return info->hIcon != NULL;
}
