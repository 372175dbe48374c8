#!/usr/bin/env bash
# Builds the example and runs it under Mono, after starting PostgreSQL and the SMTP server when
# they are not running. Arguments: [email] [password].
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/start-services.sh
dotnet build Example/Example.csproj -nologo >/tmp/quarito-example-build.log || { cat /tmp/quarito-example-build.log; exit 1; }
mono Example/bin/Debug/net48/Example.exe "$@"
