#!/usr/bin/env bash
# Stand-in for the host analysis program: leaves the shared memory the report generator reads and
# starts it the way the host does.
#   start-report-generator.sh RUN_FOLDER PROJECT_NAME [HANDLE]
# The mapping "ADAPT<HANDLE>" (a POSIX shared memory object) holds a 32-bit byte count, then the
# key|value lines of RUN_FOLDER/shared-memory.txt joined by '%'. The generator gets the run folder
# absolute with backslashes, the project name and handle<HANDLE>; the mapping goes when it ends.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
run=$(cd "$1" && pwd)
project=$2
handle=${3:-$$}
data=""
if [ -f "$run/shared-memory.txt" ]; then
  data=$(grep -v '^#' "$run/shared-memory.txt" | tr -d '\r' | grep -v '^$' | tr '\n' '%')
fi
len=${#data}
mapping=/dev/shm/ADAPT$handle
{
  printf "$(printf '\\%03o\\%03o\\%03o\\%03o' $((len & 255)) $((len >> 8 & 255)) $((len >> 16 & 255)) $((len >> 24 & 255)))"
  printf '%s' "$data"
} > "$mapping"
trap 'rm -f "$mapping"' EXIT
export MONO_IOMAP=all
export PATH="$root/stubs/Viewer:$PATH"
mono "$root/src/bin/Debug/net48/ReportGenerator.exe" "$(printf '%s' "$run" | tr / '\\')" "$project" "handle$handle"
