# build: the program and its Mono stand-ins into build/
# test:  the tests under Mono and Xvfb
# run:   the program under Mono (needs a display, or: xvfb-run -a make run)
OUT = build
XUNIT = $(shell DOTNET_NOLOGO=1 dotnet nuget locals global-packages -l | sed -n "s/^global-packages: //p")xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

.PHONY: build native test run

build:
	dotnet build src/USBtoI2C.csproj -c Release -o $(OUT)
	mcs -out:$(OUT)/RemoteClient.exe -r:$(OUT)/USBtoI2C.exe -r:System.Runtime.Remoting examples/RemoteClient.cs
	$(MAKE) OUT=$(OUT) native

native:
	gcc -O2 -shared -fPIC -o $(OUT)/libkernel32.so stubs/win32/kernel32.c
	gcc -O2 -shared -fPIC $$(pkg-config --cflags mono-2) -o $(OUT)/libuser32.so stubs/win32/user32.c
	gcc -O2 -shared -fPIC -o $(OUT)/libgdi32.so stubs/win32/gdi32.c -l:libgdiplus.so.0

test:
	dotnet build tests/USBtoI2C.Tests.csproj -c Release -o $(OUT)/tests
	$(MAKE) OUT=$(OUT)/tests native
	rm -rf $(OUT)/tests/home $(OUT)/tests/outbox $(OUT)/tests/tmp && mkdir -p $(OUT)/tests/tmp
	cd $(OUT)/tests && XDG_DATA_HOME=$(CURDIR)/$(OUT)/tests/home/data USBTOI2C_OUTBOX=$(CURDIR)/$(OUT)/tests/outbox \
		TMPDIR=$(CURDIR)/$(OUT)/tests/tmp \
		xvfb-run -a mono $(XUNIT) USBtoI2C.Tests.dll -parallel none -noshadow -appdomains denied

run: build
	cd $(OUT) && mono USBtoI2C.exe $(SCRIPT)
