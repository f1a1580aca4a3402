# Builds the updater, its tests and the stand-ins in stubs/; README.md tells how to use each target.
PORT ?= /dev/ttyUSB0
STATION ?= 1

build:
	xbuild /nologo /v:minimal tests/Bootloader.Tests.csproj
	mkdir -p stubs/bin
	mcs -out:stubs/bin/Controller.exe stubs/Controller.cs
	mcs -r:System.Windows.Forms -out:stubs/bin/SerialLauncher.exe stubs/SerialLauncher.cs
	gcc -shared -fPIC -o stubs/bin/ptyioctl.so stubs/ptyioctl.c -ldl

test: build
	nunit-console -nologo -noresult tests/bin/Debug/Bootloader.Tests.dll
	xvfb-run -a bash tests/jobs.sh

# The controller stand-in on $(PORT), then the updater against it.
run: build
	mono stubs/bin/Controller.exe $(PORT) stubs/bin/flash.bin $(STATION) & \
	sleep 1; LD_PRELOAD=$(CURDIR)/stubs/bin/ptyioctl.so mono stubs/bin/SerialLauncher.exe src/bin/Debug/Bootloader.exe; \
	if kill $$! 2>/dev/null; then rm -f $(PORT); fi

.PHONY: build test run
