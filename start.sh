#!/usr/bin/env bash
# Builds the site if needed, starts the SQL Server stand-in, fastcgi-mono-server4 and nginx on
# 127.0.0.1 (ports in settings.env), prints the site's address and stops all three when it ends.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
cd "$here"
source ./settings.env
run="$here/run"
mkdir -p "$run/sqlfiles" "$run/nginx" src/Documents
chmod 777 "$run/sqlfiles" src/Documents

dotnet build src/Site.csproj -nologo -v q -clp:ErrorsOnly
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -clp:ErrorsOnly

cat > src/settings.config <<XML
<appSettings>
  <add key="DBConnectionDefault" value="Data Source=127.0.0.1,$SQL_PORT;Initial Catalog=Site;User ID=site;Password=site;Encrypt=false;Pooling=true" />
  <add key="SaveCSVsql" value="$run/sqlfiles" />
</appSettings>
XML

cat > "$run/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $run/nginx/body;
  fastcgi_temp_path $run/nginx/fastcgi;
  proxy_temp_path $run/nginx/proxy;
  uwsgi_temp_path $run/nginx/uwsgi;
  scgi_temp_path $run/nginx/scgi;
  server {
    listen 127.0.0.1:$SITE_PORT;
    root $here/src;
    location / {
      index Login.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_index Login.aspx;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
    }
  }
}
CONF

pids=()
stop() { trap - EXIT INT TERM; for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done; wait 2>/dev/null || true; }
trap stop EXIT
trap 'exit 0' INT TERM

dotnet stubs/SqlServer/bin/SqlServer.dll "$SQL_PORT" "$here/db" > "$run/sqlserver.log" 2>&1 &
pids+=($!)
fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:$FASTCGI_PORT > "$run/fastcgi.log" 2>&1 &
pids+=($!)
nginx -c "$run/nginx.conf" > "$run/nginx.log" 2>&1 &
pids+=($!)

for i in $(seq 1 120); do
  curl -sf -o /dev/null "http://127.0.0.1:$SITE_PORT/Login.aspx" && break
  sleep 1
done
echo "Site running at http://127.0.0.1:$SITE_PORT/"
wait -n "${pids[@]}" || true
echo "a service stopped; see $run/*.log"
