#!/usr/bin/env bash
# Starts the launcher the way a user starts it, with the stand-ins from stubs/: the update server on
# 127.0.0.1 serving stubs/update-server/sample, and the game client Game.exe in the game folder game/.
# Needs the dotnet SDK, Mono, python3, cc, and DISPLAY naming an X display.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
port=${PORT:-8765}
dotnet build "$top/src/JXAutoUpdate.csproj" -c Release -v q -nologo -clp:ErrorsOnly
out="$top/src/bin/Release/net48"
mkdir -p "$top/game"
[ "$top/game/Game.exe" -nt "$top/stubs/game/game.c" ] || cc -o "$top/game/Game.exe" "$top/stubs/game/game.c"
python3 - "$out/GaldeLix.exe.config" "$top/game" "http://127.0.0.1:$port" <<'PY'
import re, sys
path, game, host = sys.argv[1:]
text = open(path, encoding="utf-8").read()
for name, value in (("GAME_PATH", game), ("HOST_MAIN_SERVER", host)):
    text = re.sub(r'(<setting name="%s" serializeAs="String">\s*)<value\s*/>' % name, r"\1<value>%s</value>" % value, text)
open(path, "w", encoding="utf-8").write(text)
PY
python3 "$top/stubs/update-server/server.py" "$port" "$top/stubs/update-server/sample" &
server=$!
trap 'kill $server' EXIT
cd "$out" && mono GaldeLix.exe
