#!/usr/bin/env bash
# Builds the library, puts it into example/bin and serves example/ with Mono's ASP.NET
# (mono-fastcgi-server4) behind nginx, both bound to 127.0.0.1. Stop it with Ctrl+C.
# Settings: PORT (nginx, default 8080) and FASTCGI_PORT (mono-fastcgi-server4, default 9000).
set -euo pipefail
cd "$(dirname "$0")"
port="${PORT:-8080}"
fastcgi_port="${FASTCGI_PORT:-9000}"
site="$(pwd)/example"

dotnet build src -c Release
mkdir -p example/bin
cp src/bin/Release/net48/QuaneniaSoftware.CodeHighlighter.dll example/bin/

run="$(mktemp -d)"
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
	access_log off;
	client_body_temp_path $run;
	fastcgi_temp_path $run;
	proxy_temp_path $run;
	uwsgi_temp_path $run;
	scgi_temp_path $run;
	server {
		listen 127.0.0.1:$port;
		root $site;
		index Default.aspx;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$fastcgi_port;
		}
	}
}
CONF

export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$fastcgi_port" /printlog=false &
fastcgi_pid=$!
nginx -c "$run/nginx.conf" &
nginx_pid=$!
trap 'kill $nginx_pid $fastcgi_pid 2>/dev/null; rm -rf "$run"' EXIT INT TERM
echo "Serving example/ at http://127.0.0.1:$port/Default.aspx"
wait
