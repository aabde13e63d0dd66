#!/usr/bin/env bash
# Installs what the build and the tests need, builds everything, runs all tests under Mono and Xvfb,
# and ends with one line "N passed, N failed". Exits non-zero on a build error or a failed test.
set -u
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
if [ "$(id -u)" = 0 ]; then
  apt-get update -q >/dev/null || exit 1
  apt-get install -y -q mono-devel xvfb xauth gcc openssl libfbclient2 firebird3.0-server-core >/dev/null || exit 1
fi
dotnet build RemoteFAX.slnx -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
rm -f out/tests/results.xml
MONO_IOMAP=all xvfb-run -a mono "$runner" out/tests/Program.Tests.dll -noshadow -parallel none -xml out/tests/results.xml "$@"
rc=$?
if [ -f out/tests/results.xml ]; then
  passed=$(grep -o '<assembly [^>]*' out/tests/results.xml | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
  failed=$(grep -o '<assembly [^>]*' out/tests/results.xml | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
  echo "${passed:-0} passed, ${failed:-0} failed"
  [ "${failed:-0}" = 0 ] && [ "${passed:-0}" != 0 ] || rc=1
else
  echo "0 passed, 1 failed"; rc=1
fi
exit $rc
