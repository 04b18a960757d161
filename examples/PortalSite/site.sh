#!/bin/bash
# Starts or stops the example portal site on 127.0.0.1: fastcgi-mono-server4 serves this folder (run
# in it, so the relative paths of web.config resolve here), nginx in front of it.
#   site.sh start [port]    (after dotnet build Midebex.sln; port 8085 by default)
#   site.sh start port webstate [sql port]   (breadcrumbs in WebState, SQL Server stand-in on 14330 by default)
#   site.sh start port anonymous   (the definition allows anonymous access)
#   site.sh stop [port]
set -e
cd "$(dirname "$0")"
port=${2:-8085}
fcgi=$((port + 1))
run=/tmp/portalsite-$port
case "$1" in
start)
  mkdir -p "$run"
  [ -d node_modules ] || npm install --no-audit --no-fund --silent
  # The user store folder (HKLM ... PortalBypassDir), set by the user store example.
  mono ../UserStoreExample/bin/Debug/net48/UserStoreExample.exe ../UserStore > /dev/null
  if [ "$3" = webstate ] || [ "$3" = anonymous ]; then
    # WebState mode: served from a linked copy whose definition says webstate, on the SQL stand-in's port.
    # Anonymous mode: the copy's definition allows anonymous access.
    site=$PWD
    rm -rf "$run/site" && cp -as "$site/." "$run/site" && cd "$run/site"
    rm web.config App_Data/PortalDefinition.xml
    sed -e "s/127.0.0.1,14330/127.0.0.1,${4:-14330}/" -e "s|\.\./\.\./stubs/|$site/../../stubs/|" "$site/web.config" > web.config
    if [ "$3" = webstate ]; then
      sed "s/>session</>webstate</" "$site/App_Data/PortalDefinition.xml" > App_Data/PortalDefinition.xml
    else
      sed "s|^  <SessionStateManager|  <AnonymousAccess>true</AnonymousAccess>\n&|" "$site/App_Data/PortalDefinition.xml" > App_Data/PortalDefinition.xml
    fi
  fi
  cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi; proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi; scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:$port;
    root $PWD;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF
  MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:$fcgi > "$run/fastcgi.log" 2>&1 &
  echo $! > "$run/fastcgi.pid"
  nginx -c "$run/nginx.conf"
  echo "http://127.0.0.1:$port/Default.aspx"
  ;;
stop)
  [ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -s stop || true
  [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
  rm -rf "$run/fastcgi.pid" "$run/site"
  ;;
*)
  echo "usage: $0 start|stop [port]" >&2; exit 2
  ;;
esac
