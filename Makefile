# Builds the stand-ins in stubs/, the program and its tests, then runs the tests (needs DISPLAY).
XUNIT = $(HOME)/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

test: stubs/mumoapp
	dotnet build -c Release tests/Welvenix.Tests
	LD_LIBRARY_PATH=$(CURDIR)/stubs mono $(XUNIT) tests/Welvenix.Tests/bin/Release/net48/Welvenix.Tests.dll

stubs/libuser32.so: stubs/user32.c
	gcc -shared -fPIC -o $@ $< -lX11

stubs/mumoapp: stubs/mumoapp.c stubs/libuser32.so
	gcc -o $@ $< -Lstubs -luser32 -lX11 -Wl,-rpath,'$$ORIGIN'
