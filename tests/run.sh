#!/bin/bash
# Builds and starts the page, loads small data of its own and drives the page over HTTP.
cd "$(dirname "$0")/.."
dotnet build src/InventoryNet/InventoryModule/InventoryModule.csproj > /tmp/inventory-build.log || { cat /tmp/inventory-build.log; exit 1; }
./start.sh || exit 1
mysql inventory <<'SQL'
DELETE FROM StaffRoleInventory; DELETE FROM Document; DELETE FROM DocDetail; DELETE FROM DocDetailTemp; DELETE FROM Materials;
REPLACE INTO ProductLevel VALUES (2, 'Kitchen');
INSERT INTO StaffRoleInventory VALUES (1, 1), (1, 2);
INSERT INTO Materials VALUES (1, 'M02', 'Milk, fresh', 'Box', 12), (2, 'M01', 'น้ำตาล', 'Bag', 1);
INSERT INTO Document VALUES (10, 1, 5, CURDATE(), 0), (11, 1, 5, CURDATE(), 0), (12, 1, 5, CURDATE(), 0), (20, 1, 1, CURDATE() - INTERVAL 1 DAY, 0),
    (21, 1, 3, CURDATE(), 0), (22, 1, 1, CURDATE() + INTERVAL 1 DAY, 0), (20, 2, 1, CURDATE(), 0);
INSERT INTO DocDetail VALUES (10, 1, 1, -1, 5, 'Can'), (10, 1, 2, 3, 2, 'Bag'), (11, 1, 1, 9, 9, 'Can'), (20, 1, 1, 60, 0, 'Can'),
    (20, 1, 2, 10, 0, 'Bag'), (21, 1, 1, 12, 0, 'Can'), (22, 1, 1, 1200, 0, 'Can'), (20, 2, 1, 600, 0, 'Can');
INSERT INTO DocDetailTemp VALUES (11, 1, 1, 7, 5, 'Can');
SQL

PAGE=http://127.0.0.1:8080/InventoryStockCount/DailyStock.aspx
EN="$PAGE?StaffID=1&StaffRoleID=1&LangID=1"
HEADER='No.,Code,Material,Stock,Counted,Difference,Unit'
passed=0; failed=0
check() # name, then the text that must be found in the rest
{
    if grep -qF -- "$2" <<< "$3"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: no '$2'"; fi
}
export_csv() # DocumentID: posts the page's form back with the export button, prints the answer's headers and CSV
{
    local page=$(curl -s "$EN")
    local vs=$(grep -o 'id="__VIEWSTATE" value="[^"]*"' <<< "$page" | cut -d'"' -f4)
    local ev=$(grep -o 'id="__EVENTVALIDATION" value="[^"]*"' <<< "$page" | cut -d'"' -f4)
    curl -s -D /tmp/export.head -o /tmp/export.csv "$EN" --data-urlencode "__VIEWSTATE=$vs" --data-urlencode "__EVENTVALIDATION=$ev" \
        -d ddlInv=1 -d "DocumentID=$1" -d ExportStockExcel=CSV
    { grep Content-Disposition /tmp/export.head; sed '1s/^\xEF\xBB\xBF//' /tmp/export.csv; } | tr -d '\r' | tr '\n' '|'
}

page=$(curl -s "$EN" | tr -d '\r\n\t')
check "open: settings" 'require_var = {"staffId":1,"staffRole":1,"langId":1,"dbShopId":1,"docStatus":0}' "$page"
check "open: settings from text" 'require_var = {"staffId":0,"staffRole":1' "$(curl -s "$PAGE?StaffID=a&StaffRoleID=1&LangID=1")"
check "open: role's inventories" '<select name="ddlInv" id="ddlInv"><option selected="selected" value="1">Main inventory</option><option value="2">Kitchen</option></select>' "$page"
check "open: day list" "<option selected=\"selected\" value=\"$(date +%d -d "$(date +%Y-%m-01) +1 month -1 day")\">" "$(grep -o '<select name="ddlDateTo".*' <<< "$page")"
check "open: month list" "<option selected=\"selected\" value=\"$(date +%-m)\">$(LC_ALL=C date +%B)</option>" "$page"
check "open: year list" "<option selected=\"selected\" value=\"$(date +%Y)\">$(date +%Y)</option>" "$page"
check "open: count date" "value=\"$(LC_ALL=C date '+%d %B %Y')\" name=\"txtLastCountDate\"" "$page"
check "open: role without inventories" '<select name="ddlInv" id="ddlInv"><option selected="selected" value="1">Main inventory</option></select>' \
    "$(curl -s "$PAGE?StaffID=1&StaffRoleID=9&LangID=1" | tr -d '\r\n\t')"
page=$(curl -s "$PAGE?StaffID=1&StaffRoleID=1&LangID=2")
check "open: Thai labels" '<span id="lbl_4_2">รหัส</span>' "$page"
check "open: Thai date" "value=\"$(date +%d/%m/)$(($(date +%Y) + 543))\"" "$page"
page=$(curl -s "$PAGE")
check "open without parameters" '<script type="text/javascript">window.close();</script>' "$page"
grep -q require_var <<< "$page" && { failed=$((failed + 1)); echo "FAIL: open without parameters: require_var"; }

service mariadb stop > /dev/null
rm -rf src/InventoryNet/InventoryModule/LogFiles
curl -s -o /dev/null "$EN"
service mariadb start > /dev/null
check "database unreachable: log" 'StockCountDaily PageLoad: MySql.Data.MySqlClient.MySqlException' "$(cat src/InventoryNet/InventoryModule/LogFiles/* 2>/dev/null)"

check "export document (DocDetail, -1 not counted)" \
    "Content-Disposition: attachment; filename=Daily%20stock.csv|$HEADER|1,M01,น้ำตาล,2.00,3.00,1.00,Bag|2,M02,\"Milk, fresh\",5.00,0.00,-5.00,Can|" "$(export_csv 10)"
check "export document (DocDetailTemp)" "|$HEADER|1,M02,\"Milk, fresh\",5.00,7.00,2.00,Can|" "$(export_csv 11)"
check "export document without rows" "filename=Daily%20stock.csv|$HEADER|" "$(export_csv 12)"
check "export daily stock" "|$HEADER|1,M01,น้ำตาล,10.00,0,0,Bag|2,M02,\"Milk, fresh\",4.00,0,0,Box|" "$(export_csv 0)"

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
