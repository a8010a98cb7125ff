#!/bin/sh
# The Linux start and test commands (not a stand-in). Builds the program, then wires this
# folder's stand-ins for what Windows gives it: libwin32.so (from win32.c) for user32 and
# gdi32 through a Mono <dllmap> in Macro.exe.config, the Mono profiler module shellexecute
# (from shellexecute.c) for the shell's opening of files, cmd.exe and xdg-open on PATH, and
# compiler/Ahk2Exe.exe found from this folder, the working directory. Then it starts the
# program (start) or runs the tests (test). Both need a display.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$stubs")
case "$1" in
    start) project=$root/Macro.csproj ;;
    test) project=$root/tests/Macro.Tests.csproj ;;
    *) echo "usage: $0 start|test" >&2; exit 2 ;;
esac
bin=$(dirname "$project")/bin/Release/net48
dotnet build "$project" -c Release -nologo -v q
gcc -shared -fPIC -o "$bin/libwin32.so" "$stubs/win32.c" -lX11 -lpthread
gcc -shared -fPIC -o "$bin/libmono-profiler-shellexecute.so" "$stubs/shellexecute.c" $(pkg-config --cflags mono-2)
sed -i -e '/<dllmap /d' -e "s#</configuration>#  <dllmap dll=\"user32.dll\" target=\"$bin/libwin32.so\" />\n  <dllmap dll=\"gdi32.dll\" target=\"$bin/libwin32.so\" />\n</configuration>#" "$bin/Macro.exe.config"
export PATH="$stubs:$PATH" LD_LIBRARY_PATH="$bin" MONO_ENV_OPTIONS=--profile=shellexecute
cd "$stubs"
if [ "$1" = start ]; then
    exec mono "$bin/Macro.exe"
fi
exec dotnet test "$project" -c Release --no-build
