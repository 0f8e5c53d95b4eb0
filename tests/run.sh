#!/usr/bin/env bash
# Builds the program and the tests, makes the self-tests' wave file, and runs the tests under
# Mono with a virtual display.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q
# The program's own zalbeLia tests read \devel\tests\TestConcatenateMixdownRegression.wav, which
# MONO_IOMAP=all finds at /devel/tests: two seconds of a 440 Hz tone, 16-bit stereo.
wave=/devel/tests/TestConcatenateMixdownRegression.wav
if [ ! -f "$wave" ]; then
	mkdir -p /devel/tests
	python3 -c "
import math, struct, wave
w = wave.open('$wave', 'wb'); w.setnchannels(2); w.setsampwidth(2); w.setframerate(44100)
w.writeframes(b''.join(struct.pack('<hh', int(8000 * math.sin(2 * math.pi * 440 * i / 44100)), 0) for i in range(88200)))
w.close()"
fi
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
MONO_IOMAP=all xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	tests/bin/Debug/net48/Tests.dll -noshadow
