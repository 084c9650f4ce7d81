#!/usr/bin/env bash
# Builds page UID02212J and serves it through fastcgi-mono-server4 behind nginx on 127.0.0.1:8080.
# "bash start.sh stop" stops both.
set -e
root=$(cd "$(dirname "$0")" && pwd)
run=$root/web/run
stop() {
    for f in "$run/nginx.pid" "$run/fastcgi.pid"; do
        [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null || true
        rm -f "$f"
    done
}
stop
[ "$1" = stop ] && exit 0

missing=""
for p in mono-complete mono-fastcgi-server4 nginx-light sqlite3; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

dotnet build "$root/src/UID02212J.csproj"
if [ ! -f "$root/web/uid02212j.db" ]; then
    cat "$root/db/schema.sql" "$root/db/sample.sql" | sqlite3 "$root/web/new.db"
    mv "$root/web/new.db" "$root/web/uid02212j.db"
fi

mkdir -p "$run"
sed -e "s|@WEB@|$root/web|g" -e "s|@RUN@|$run|g" "$root/web/nginx.conf" > "$run/nginx.conf"
nohup fastcgi-mono-server4 /applications=/:"$root/web" /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf"
echo "UID02212J: http://127.0.0.1:8080/UID02212J.aspx?ZZLiveBlock=SAMPLE"
