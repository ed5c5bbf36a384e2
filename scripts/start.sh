#!/usr/bin/env bash
# Builds, loads the database afresh from the seed (the stand-ins start from their first state too), then serves
# the API (001) on http://127.0.0.1:8080/ and the web front end (003) on http://127.0.0.1:8081/: nginx in front
# of fastcgi-mono-server4, one per part.
# scripts/stop.sh ends what this started.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$(pwd)
RUN="$ROOT/.run"
mkdir -p "$RUN/nginx"
export MONO_IOMAP=all

dotnet build BRARENEX.sln -v q -nologo
scripts/db.sh --fresh

serve() { # part folder, fastcgi port
    nohup fastcgi-mono-server4 "/applications=/:$ROOT/$1" "/socket=tcp:127.0.0.1:$2" > "$RUN/$1.log" 2>&1 &
    echo $! > "$RUN/$1.pid"
}
serve 001_BRARENEXWorkflowApis 9000
serve 003_BRARENEXWeb 9001

cat > "$RUN/nginx/nginx.conf" <<CONF
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events {}
http {
    access_log $RUN/nginx/access.log;
    client_body_temp_path $RUN/nginx/body;
    proxy_temp_path $RUN/nginx/proxy;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    server { listen 127.0.0.1:8080; root $ROOT/001_BRARENEXWorkflowApis; location / { fastcgi_pass 127.0.0.1:9000; include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } }
    server { listen 127.0.0.1:8081; root $ROOT/003_BRARENEXWeb; location / { fastcgi_pass 127.0.0.1:9001; include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } }
}
CONF
nginx -c "$RUN/nginx/nginx.conf"
echo "API on http://127.0.0.1:8080/, web front end on http://127.0.0.1:8081/ (scripts/stop.sh stops them)"
