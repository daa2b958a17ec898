#!/bin/bash
# Starts MariaDB (database, user and schema when missing) and serves the web root through
# fastcgi-mono-server4 behind nginx at http://127.0.0.1:8080/ (run as root, after the build).
set -e
cd "$(dirname "$0")"
ROOT=$PWD/src/InventoryNet/InventoryModule
service mariadb start
mysql <<'SQL'
CREATE DATABASE IF NOT EXISTS inventory;
CREATE USER IF NOT EXISTS 'inventory'@'localhost' IDENTIFIED BY 'inventory';
GRANT ALL ON inventory.* TO 'inventory'@'localhost';
SQL
mysql inventory < src/InventoryNet/schema.sql
pkill -f fastcgi-mono-server4 || true
nohup fastcgi-mono-server4 /applications=/:$ROOT /socket=tcp:127.0.0.1:9000 > /tmp/fastcgi-mono.log 2>&1 &
cat > /etc/nginx/conf.d/inventory.conf <<CONF
server
{
    listen 127.0.0.1:8080;
    root $ROOT;
    location /
    {
        fastcgi_pass 127.0.0.1:9000;
        include /etc/nginx/fastcgi_params;
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        fastcgi_param PATH_INFO "";
    }
}
CONF
service nginx restart
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/InventoryStockCount/DailyStock.aspx && exit 0; sleep 1; done
echo "the page did not answer" >&2; exit 1
