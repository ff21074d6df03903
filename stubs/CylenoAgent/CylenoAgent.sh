#!/bin/sh
# Stand-in agent for an SSH host (see Program.cs): the agent program is appended after these lines.
t=$(mktemp -d) || exit 1
tail -n +7 "$0" > "$t/CylenoAgent.exe"
mono "$t/CylenoAgent.exe" "$@"; r=$?
rm -rf "$t"; exit $r
