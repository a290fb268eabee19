#!/usr/bin/env bash
# Builds the native stand-ins stubs/native/<Name>.c into stubs/native/lib<Name>.so
# (Mono finds them through the <dllmap> of the calling assembly's .config).
set -euo pipefail
cd "$(dirname "$0")/native"
for c in *.c; do
  n=${c%.c}
  [ "lib$n.so" -nt "$c" ] || gcc -shared -fPIC -O2 -o "lib$n.so" "$c"
done
