#!/usr/bin/env bash
# Starts the app at http://127.0.0.1:8080/: PostgreSQL, its database when missing, the build, and the Mono
# FastCGI server behind nginx. "stop" stops the web server; "test" starts it, runs the tests and stops it.
set -e
cd "$(dirname "$0")"
app=$PWD/src/Admin_Template
run=/tmp/admin_template
stop() {
    nginx -p $run -c $run/nginx.conf -s stop || true
    kill "$(cat $run/mono.pid)" || true
}
if [ "$1" = stop ]; then
    stop
    exit
fi
service postgresql start
su postgres -c "psql -c \"create user hospital password 'hospital'\"; createdb -O hospital hospital" &>/dev/null || true
PGPASSWORD=hospital psql -q -h 127.0.0.1 -U hospital -f $app/schema.sql hospital
dotnet build $app
mkdir -p $run
cat > $run/nginx.conf <<CONF
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
    server {
        listen 127.0.0.1:8080;
        root $app;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:$app /socket=tcp:127.0.0.1:9000 &> $run/mono.log &
echo $! > $run/mono.pid
nginx -p $run -c $run/nginx.conf
for i in {1..120}; do
    curl -sf -o /dev/null http://127.0.0.1:8080/ && break
    sleep 1
done
if [ "$1" = test ]; then
    PGPASSWORD=hospital psql -q -h 127.0.0.1 -U hospital -c "insert into Login (Uname, Password, type) values ('tester', 'pw', 1)" hospital
    dotnet test tests/Admin_Template.Tests && status=0 || status=$?
    stop
    exit $status
fi
echo "The app runs at http://127.0.0.1:8080/"
