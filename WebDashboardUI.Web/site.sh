#!/usr/bin/env bash
# Builds the web project and serves the site (WebDashboardUI.Web/src) on 127.0.0.1 under Mono:
# fastcgi-mono-server4 runs the ASP.NET application, nginx in front of it answers HTTP.
#   site.sh start          builds, starts both, prints "nginx <pid>" and "fastcgi-mono-server4 <pid>"
#   site.sh stop PID...    stops those processes (without PIDs: the ones the last start recorded)
# Settings: SITE_PORT (HTTP port, default 8090), SITE_FCGI_PORT (default SITE_PORT+1000),
# SITE_STATE (nginx config, pids and logs; default a folder under /tmp per port).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
site=$here/src
port=${SITE_PORT:-8090}
fcgi_port=${SITE_FCGI_PORT:-$((port + 1000))}
state=${SITE_STATE:-${TMPDIR:-/tmp}/webdashboard-site-$port}

case "${1:-}" in
start)
	dotnet build "$site/WebDashboardUI.Web.csproj" -nologo -v q >&2
	mkdir -p "$state"
	cat >"$state/nginx.conf" <<EOF
pid $state/nginx.pid;
error_log $state/error.log;
events {}
http {
	access_log $state/access.log;
	client_body_temp_path $state/client_body;
	fastcgi_temp_path $state/fastcgi;
	proxy_temp_path $state/proxy;
	uwsgi_temp_path $state/uwsgi;
	scgi_temp_path $state/scgi;
	server {
		listen 127.0.0.1:$port;
		root $site;
		location / {
			index Default.aspx;
			fastcgi_pass 127.0.0.1:$fcgi_port;
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
		}
	}
}
EOF
	cd "$site"
	MONO_IOMAP=all setsid fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:"$fcgi_port" \
		--printlog --loglevels=Standard </dev/null >"$state/fastcgi.log" 2>&1 &
	echo $! >"$state/fastcgi.pid"
	nginx -p "$state" -e "$state/error.log" -c "$state/nginx.conf" </dev/null >>"$state/error.log" 2>&1
	# Wait until the FastCGI server listens, so the first request reaches it.
	for _ in $(seq 300); do
		(exec 3<>/dev/tcp/127.0.0.1/"$fcgi_port") 2>/dev/null && break
		sleep 0.1
	done
	echo "nginx $(cat "$state/nginx.pid")"
	echo "fastcgi-mono-server4 $(cat "$state/fastcgi.pid")"
	echo "http://127.0.0.1:$port/"
	;;
stop)
	shift
	pids=("$@")
	[ ${#pids[@]} -gt 0 ] || pids=($(cat "$state/nginx.pid" "$state/fastcgi.pid" 2>/dev/null))
	for pid in "${pids[@]}"; do
		# nginx's master ends its workers on QUIT; fastcgi-mono-server4 ends cleanly on TERM.
		if [ "$(cat /proc/"$pid"/comm 2>/dev/null)" = nginx ]; then kill -QUIT "$pid"; else kill "$pid" 2>/dev/null || true; fi
	done
	for pid in "${pids[@]}"; do
		for _ in $(seq 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
	done
	;;
*)
	echo "usage: $0 start | stop [PID...]" >&2
	exit 2
	;;
esac
