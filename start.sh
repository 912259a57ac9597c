#!/usr/bin/env bash
# Starts SplInter (building it first if needed) with the stand-ins from stubs/. Arguments are passed
# on: with the program already running, they are script commands for it (see README.md).
# With no DISPLAY, an Xvfb on :99 with a tray (trayer) is started, or reused if it runs.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
exe="$here/src/bin/Release/net48/SplInter.exe"
[ -f "$exe" ] || dotnet build "$here/src" -c Release -nologo -v q >&2
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    if [ ! -e /tmp/.X11-unix/X99 ]; then
        Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
        sleep 1
        trayer --edge bottom --align right --widthtype pixel --width 100 --heighttype pixel --height 24 >/dev/null 2>&1 &
    fi
fi
# The Windows desktop key that Utilities.SetWallpaper writes to; mono's registry lacks it.
mkdir -p "$HOME/.mono/registry/CurrentUser/control panel/desktop"
# The ApplicationData folder that Desktop.SaveConfiguration copies the wallpaper into; a Windows desktop always has it.
mkdir -p "${XDG_CONFIG_HOME:-$HOME/.config}"
export MONO_IOMAP=all
exec mono "$exe" "$@"
