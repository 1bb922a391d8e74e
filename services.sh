# Sourced by test.sh and run.sh: starts and stops the services the programs talk to.
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
RUN="$ROOT/.run"
mkdir -p "$RUN"
export MONO_IOMAP=all

port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

# The ActiveMQ broker (Debian's activemq), STOMP on 127.0.0.1:61613, without systemd.
start_broker() {
  port_open 61613 && return 0
  local B="$RUN/activemq"
  mkdir -p "$B/conf" "$B/data"
  cp "$ROOT/stubs/activemq/activemq.xml" "$ROOT/stubs/activemq/log4j.properties" "$B/conf/"
  java -Xms64m -Xmx256m -Dactivemq.home=/usr/share/activemq -Dactivemq.base="$B" -Dactivemq.conf="$B/conf" \
    -Dactivemq.data="$B/data" -Dactivemq.classpath="$B/conf" -Dlog4j.configuration="file:$B/conf/log4j.properties" \
    -jar /usr/share/activemq/bin/activemq.jar start "xbean:file:$B/conf/activemq.xml" >"$RUN/activemq.log" 2>&1 &
  echo $! >"$RUN/activemq.pid"
  for i in $(seq 1 60); do port_open 61613 && return 0; sleep 0.5; done
  echo "broker did not start, see $RUN/activemq.log" >&2; return 1
}

# The ERP stand-in (stubs/ErpServer) on 127.0.0.1:$ERP_PORT with its data under .run/erp.
ERP_PORT="${ERP_PORT:-18090}"
start_erp() {
  port_open "$ERP_PORT" && return 0
  local exe="$ROOT/stubs/ErpServer/bin/Debug/ErpServer.exe"
  [ -f "$exe" ] || return 0
  mono "$exe" "$ERP_PORT" "$RUN/erp" >"$RUN/erp.log" 2>&1 &
  echo $! >"$RUN/erp.pid"
  for i in $(seq 1 60); do port_open "$ERP_PORT" && return 0; sleep 0.5; done
  echo "ERP stand-in did not start, see $RUN/erp.log" >&2; return 1
}

stop_services() {
  for f in "$RUN"/*.pid; do
    [ -f "$f" ] || continue
    kill -TERM "$(cat "$f")" 2>/dev/null || true
    rm -f "$f"
  done
}
