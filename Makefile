STUB = stubs/shell32/libshell32.so
# Mono finds the shell32 stand-in for [DllImport("shell32.dll")] on the library path.
export LD_LIBRARY_PATH := $(CURDIR)/stubs/shell32:$(LD_LIBRARY_PATH)

.PHONY: test run

$(STUB): stubs/shell32/shell32.c
	gcc -shared -fPIC -Wall -o $@ $< -lgdiplus

test: $(STUB)
	xvfb-run -a dotnet test tests

run: $(STUB)
	dotnet build example
	mono example/bin/Debug/net48/Example.exe $(FILES)
