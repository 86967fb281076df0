#!/bin/bash
# Builds ALRALIA and serves it at http://127.0.0.1:$PORT/ProjectWA9/ with Mono's
# FastCGI server behind nginx, in the foreground; stops both when it ends.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
MONO_PORT=${MONO_PORT:-$((PORT + 1))}
export MONO_TRACE_LISTENER=${MONO_TRACE_LISTENER:-Console.Error}
dotnet build -nologo -v q ALRALIA.csproj >&2
conf=$(mktemp -d)
cat > "$conf/nginx.conf" <<CONF
daemon off;
pid $conf/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$PORT;
    location / {
      include /etc/nginx/fastcgi.conf;
      fastcgi_pass 127.0.0.1:$MONO_PORT;
    }
  }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$conf"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/ProjectWA9:"$PWD" /socket=tcp:127.0.0.1:$MONO_PORT &
nginx -p "$conf" -c "$conf/nginx.conf" &
wait
