#!/bin/bash
# Starts the program with run.sh on a free port and checks the handler with curl.
cd "$(dirname "$0")/.."
PORT=$((20000 + RANDOM % 20000))
while (echo > /dev/tcp/127.0.0.1/$PORT) 2>/dev/null || (echo > /dev/tcp/127.0.0.1/$((PORT + 1))) 2>/dev/null; do
  PORT=$((PORT + 2))
done
PORT=$PORT ./run.sh > /tmp/alralia-test.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null; wait $server' EXIT
base="http://127.0.0.1:$PORT/ProjectWA9/Service/ModelController.aspx"
entity="controller=ALRALIA.ModelControllers.Entity"
for i in $(seq 120); do
  status=$(curl -s -o /dev/null -w '%{http_code}' "$base")
  [ "$status" != 000 ] && [ "$status" != 502 ] && break
  sleep 1
done
passed=0 failed=0
# check NAME STATUS CONTENT-TYPE ROWS QUERY [CURL ARGS...]: ROWS is the count of <row expected, or "empty" for no body
check() {
  local name=$1 status=$2 type=$3 rows=$4 query=$5; shift 5
  local got
  got=$(curl -s -o /tmp/alralia-body -w '%{http_code} %{content_type}' "$@" "$base?$query")
  local count=$(grep -o '<row ' /tmp/alralia-body | wc -l)
  if [ "${got%% *}" = "$status" ] && [[ "${got#* }" == "$type"* ]] &&
     { [ "$rows" = empty ] && [ ! -s /tmp/alralia-body ] || [ "$count" = "$rows" ]; }; then
    passed=$((passed + 1))
  else
    failed=$((failed + 1)); echo "FAIL $name: got $got, $count rows"
  fi
}
check "entity search, documented request" 200 text/xml 13 \
  "method=post&format=xml&action=search&$entity&controllerAssembly=ALRALIA" --data "query=Client"
check "controller resolved without controllerAssembly" 200 text/xml 13 "format=xml&action=search&$entity"
check "format json" 200 text/plain 13 "format=json&action=search&$entity"
check "no format" 200 text/plain 13 "action=search&$entity"
check "unknown format" 200 text/html 13 "format=csv&action=search&$entity"
check "no controller" 500 "" empty "format=xml&action=search"
check "unknown controller" 500 "" empty "format=xml&action=search&controller=ALRALIA.ModelControllers.None"
check "class outside ModelControllers" 500 "" empty "format=xml&action=equals&controller=ALRALIA.Model.EntityDTO"
check "unknown assembly" 500 "" empty "format=xml&action=search&$entity&controllerAssembly=NoSuchAssembly"
check "action the controller lacks" 500 "" empty "format=xml&action=delete&$entity"
check "default action view" 500 "" empty "format=xml&$entity"
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
