#!/usr/bin/env bash
# Starts the Genius stand-in (stubs/Genius, Genius.exe) with its add-ons (NVSSetup and the
# AutoPacktrack calibration) against the device stand-in (stubs/Device) on 127.0.0.1.
# Usage: stubs/run-genius.sh [-s SCRIPT] [-p PORT] [Genius.exe arguments...]
#   SCRIPT  device script (default: all of stubs/Device/scripts/*.txt joined into one)
#   PORT    device port (default 51237, the cameras' Genius port)
#   e.g.    stubs/run-genius.sh /AddOn NVSAddOn.AddOnControl
# DISPLAY: an X display (an Xvfb on :99 is started when DISPLAY is unset). NO_BUILD=1 skips the build.
# The device's log goes to ${LOGDIR:-/tmp/genius-run}/device.log.
set -u
root="$(cd "$(dirname "$0")/.." && pwd)"
script="" port=51237
while [ $# -gt 0 ]; do
  case "$1" in
    -s) script="$2"; shift 2 ;;
    -p) port="$2"; shift 2 ;;
    *) break ;;
  esac
done
logdir="${LOGDIR:-/tmp/genius-run}"
mkdir -p "$logdir"
if [ -z "${NO_BUILD:-}" ]; then
  for p in NVSSetup/NVSSetup.csproj AutoPacktrackCalibration/AutoPacktrackCalibration.csproj stubs/Device/Device.csproj stubs/Genius/GeniusHost.csproj; do
    dotnet build "$root/$p" -nologo -v q >"$logdir/build.log" 2>&1 || { echo "build of $p failed (see $logdir/build.log)"; exit 1; }
  done
fi
if [ -z "$script" ]; then
  script="$logdir/device-script.txt"
  for f in "$root"/stubs/Device/scripts/*.txt; do echo "state *"; cat "$f"; done >"$script"
fi
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!
  export DISPLAY=:99
  sleep 1
fi
export MONO_IOMAP=all
genius="$root/stubs/Genius/bin/Debug/net48/Genius.exe"
mono "$genius" /install 127.0.0.1 "$port"
mono "$root/stubs/Device/bin/Debug/net48/Device.exe" "$script" "$port" >"$logdir/device.log" 2>&1 &
device=$!
trap 'kill $device 2>/dev/null; [ -n "${xvfb:-}" ] && kill $xvfb 2>/dev/null' EXIT
mono "$genius" "$@"
