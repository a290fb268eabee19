#!/usr/bin/env bash
# Builds the native stand-ins stubs/native/<Name>.c into stubs/native/lib<Name>.so
# (headers *.h shared; Mono finds them through the <dllmap> of the calling assembly's .config);
# a stand-in for a program (one with a main) into the executable stubs/native/bin/<Name>.exe.
set -euo pipefail
cd "$(dirname "$0")/native"
for c in *.c; do
  n=${c%.c}
  if grep -q '^int main(' "$c"; then
    mkdir -p bin; [ "bin/$n.exe" -nt "$c" ] || gcc -O2 -o "bin/$n.exe" "$c"
  else
    [ "lib$n.so" -nt "$c" ] && [ -z "$(find . -maxdepth 1 -name '*.h' -newer "lib$n.so")" ] || gcc -shared -fPIC -O2 -o "lib$n.so" "$c"
  fi
done
