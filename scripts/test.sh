#!/usr/bin/env bash
# Builds everything and runs all tests under Mono, after starting PostgreSQL (with a fresh
# database) and the SMTP server. Ends with the counts alone on a line: "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
bash scripts/start-services.sh --reset || exit 1
dotnet test Quarito.slnx 2>&1 | tee /tmp/quarito-test.log
status=${PIPESTATUS[0]}
summary=$(grep -E '(Passed|Failed)! +- Failed: ' /tmp/quarito-test.log | tail -n 1)
[ -n "$summary" ] || { echo "no test ran"; exit 1; }
failed=$(sed -E 's/.*Failed: +([0-9]+).*/\1/' <<<"$summary")
passed=$(sed -E 's/.*Passed: +([0-9]+).*/\1/' <<<"$summary")
echo "$passed passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
