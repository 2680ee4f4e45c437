#!/usr/bin/env bash
# Starts the stand-in game server and the player together; type commands (see stubs/Player/Player.cs), EOF or "quit" ends.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-5080}
export GAME_DATA_DIR=${GAME_DATA_DIR:-$PWD/data}
export GAME_SERVER_URL=${GAME_SERVER_URL:-http://127.0.0.1:$PORT/}
export GDPR_SERVER_URL=${GDPR_SERVER_URL:-http://127.0.0.1:$PORT/common/gdpr_info}
mkdir -p "$GAME_DATA_DIR"
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
dotnet build Game.csproj -nologo -v q >&2
: >"$GAME_DATA_DIR/server.log"
# The server keeps its players in the data folder, so a second run meets the same guest.
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" "$GAME_DATA_DIR/server.json" >"$GAME_DATA_DIR/server.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
# Waits for the server's own "listening" line in its fresh log (no connection probe while it starts).
until grep -q "GameServer listening" "$GAME_DATA_DIR/server.log" 2>/dev/null; do
  kill -0 $SERVER 2>/dev/null || { echo "server did not start, see $GAME_DATA_DIR/server.log" >&2; exit 1; }
  sleep 0.2
done
dotnet bin/Debug/net10.0/Game.dll
