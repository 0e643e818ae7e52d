#!/usr/bin/env bash
# Builds, starts the throw-away MariaDB (its data stays in .db/) and the stand-in host with one
# plug-in on the user's display:
#   ./start.sh meeting <meeting_id> [workspace]    the meeting plug-in (001_RenraTra)
#   ./start.sh course <rno> [workspace]            the course plug-in (002_NorvoLix)
set -e
cd "$(dirname "$0")"
case "$1" in
  meeting) dll=001_RenraTra/bin/Debug/net48/RenraTra.dll ;;
  course) dll=002_NorvoLix/bin/Debug/net48/NorvoLix.dll ;;
esac
if [ -z "$dll" ] || [ -z "$2" ]; then echo "usage: $0 meeting|course <parent id> [workspace]" >&2; exit 2; fi
dotnet build MediaRes.slnx -nologo -v q
server=$(scripts/db.sh start)
export CARA_DB_SERVER=$server MONO_IOMAP=all
trap 'scripts/db.sh stop' EXIT
if [ "$1" = course ]; then
  # Course rows come from outside the plug-ins: add one for this rno when there is none.
  mariadb --no-defaults --protocol=tcp -h"${server%:*}" -P"${server#*:}" -uroot ixneren2014 \
    -e "set @r=from_base64('$(printf %s "$2" | base64 -w0)'); insert ignore into course set rno=@r"
fi
mono stubs/MediaResHost/bin/Debug/net48/MediaResHost.exe "$dll" "$2" ${3:+"$3"}
