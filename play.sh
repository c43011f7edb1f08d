#!/usr/bin/env bash
# Starts the world-score server stand-in and the game example together. The game reads its
# commands from standard input (see README.md); the server stops when the game ends.
cd "$(dirname "$0")" || exit 1
dotnet build Game.slnx -v q --nologo > /dev/null || { echo "build failed: run 'dotnet build' to see why"; exit 1; }
dotnet stubs/HiscoreServer/bin/Debug/net10.0/HiscoreServer.dll > /dev/null &
server=$!
trap 'kill $server' EXIT
until (: > /dev/tcp/localhost/5080) 2> /dev/null; do sleep 0.2; done
dotnet example/bin/Debug/net10.0/Example.dll "$@"
