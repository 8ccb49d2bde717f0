#!/usr/bin/env bash
# Starts the operator console (SELLANEX.exe) under Mono against the stand-ins: the decoding
# service (stubs/DecoderService, playing a scenario), its watchdog (stubs/DecoderWd), the Win32
# functions (stubs/Win32), the Genius script object (stubs/GeniusScript) and Genius (stubs/Genius).
# Usage: stubs/run-console.sh [SCENARIO [CONFIG]]
#   SCENARIO  the decoding service's scenario (default stubs/DecoderService/example-scenario.txt)
#   CONFIG    the console's configuration file (default DecoderGUIConfig.xml in the run folder)
# The run folder, run/ at the top of the work tree (not in git), gets SELLANEX.exe and what it
# needs, with the stand-ins' Interop.DecoderServiceLib.dll and Interop.Genius.dll in place of
# the COM proxies, DecoderWd.exe and libwin32stub.so; the console runs there, so its
# configuration, the service's log, the Backup and key folders stay between runs.
# DISPLAY: the X display (an Xvfb on :99 is started when DISPLAY is unset). NO_BUILD=1 skips
# the build. The watchdog the console launches stays up after it, as the real one does.
set -u
root="$(cd "$(dirname "$0")/.." && pwd)"
run="$root/run"
scenario="$(realpath "${1:-$root/stubs/DecoderService/example-scenario.txt}")" || exit 1
config=""
[ $# -ge 2 ] && config="$(realpath -m "$2")"

if [ -z "${NO_BUILD:-}" ]; then
  for p in SELLANEX/SELLANEX.csproj stubs/DecoderService/DecoderService.csproj \
           stubs/DecoderWd/DecoderWd.csproj stubs/GeniusScript/GeniusScript.csproj \
           stubs/Genius/GeniusHost.csproj; do
    [ -f "$root/$p" ] || continue
    dotnet build "$root/$p" -nologo -v q >/tmp/run-console-build.log 2>&1 \
      || { cat /tmp/run-console-build.log; echo "build of $p failed"; exit 1; }
  done
fi

out() { echo "$root/$1/bin/Debug/net48"; }
mkdir -p "$run/key"
# Replaced, not rewritten in place: a console or watchdog still running keeps the files it has loaded.
cp --remove-destination "$(out SELLANEX)"/* "$run/" || exit 1
cp --remove-destination "$(out stubs/DecoderService)"/Interop.DecoderServiceLib.dll "$run/" || exit 1
[ -f "$(out stubs/GeniusScript)/Interop.Genius.dll" ] && cp --remove-destination "$(out stubs/GeniusScript)/Interop.Genius.dll" "$run/"
cp --remove-destination "$(out stubs/DecoderWd)"/DecoderWd.exe "$(out stubs/DecoderWd)"/DecoderWd.exe.config \
      "$(out stubs/DecoderWd)"/libwin32stub.so "$run/" || exit 1
# Genius (stubs/Genius) is registered where the console looks for it, in its build folder (its
# add-on folders are relative to it). The folder "C:" stands for drive C, which holds the
# remembered Genius key C:\ayfthgt.txt: Mono opens that path as C:/ayfthgt.txt (MONO_IOMAP) but
# deletes it as the file "C:\ayfthgt.txt", so the first is a link to the second. The Genius
# script object's devices (GENIUS_DEVICES): a configuration file for each slave camera (port
# 51237) and the controller (51235) of the scenario and for the decoding system (LocalHost
# 51235), made when missing.
mono "$(out stubs/Genius)/Genius.exe" /install >/dev/null || exit 1
export GENIUS_DEVICES="$run/devices"
mkdir -p "$run/C:" "$GENIUS_DEVICES"
ln -sfn '../C:\ayfthgt.txt' "$run/C:/ayfthgt.txt"
for d in $(awk '$1=="slave"{print $3"_51237"} $1=="controller"{print $3"_51235"}' "$scenario") LocalHost_51235; do
  [ -f "$GENIUS_DEVICES/$d.cfg" ] || echo "configuration of device ${d/_/:}" >"$GENIUS_DEVICES/$d.cfg"
done

# A watchdog semaphore whose watchdog was killed outright stays behind: remove it.
watchdogs() { for p in $(pgrep -f "mono[-a-z]* .*DecoderWd\.exe"); do echo "$p"; done; }
if [ -e /dev/shm/sem.DecoderWd.exe ] && [ -z "$(watchdogs)" ]; then
  rm -f /dev/shm/sem.DecoderWd.exe
fi

if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!
  trap 'kill $xvfb 2>/dev/null' EXIT
  export DISPLAY=:99
  sleep 1
  kill -0 $xvfb 2>/dev/null || { echo "Xvfb could not take display :99: set DISPLAY"; exit 1; }
fi

cd "$run" || exit 1
export MONO_IOMAP=all DECODER_SCENARIO="$scenario"
if [ -n "$config" ]; then
  mono "$run/SELLANEX.exe" "$config"
else
  mono "$run/SELLANEX.exe"
fi
rc=$?
# The console relaunches itself after the service restarts (a new SELLANEX.exe): wait for it.
while pgrep -f "mono[-a-z]* $run/SELLANEX\.exe" >/dev/null; do sleep 1; done
w="$(watchdogs)"
[ -n "$w" ] && echo "The watchdog stand-in (DecoderWd.exe) is still up: pid" $w
exit $rc
